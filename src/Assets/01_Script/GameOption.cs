/*
 * Stores the player's option settings as a fixed-size binary file under the save path. The
 * GameOption constructor loads that file. If the file is missing, it is first written from the
 * defaults. If its length does not match the marshalled size of OptionData, it is deleted and
 * rewritten from the current values. WriteOption saves m_OptionData back to disk.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class OptionData
{
    public int	HandleType = 0;
    public float ControlValue = 0.5f;
    public bool	Vibrations = false;
    public float MasterVolume = 1.0f;
	public float BGMVolume = 1.0f;
	public float SFXVolume = 1.0f;
	public int LanguageType = -1;
	public bool NetWorkFirstConnect = true;
}

public class GameOption 
{
    public OptionData m_OptionData = new OptionData(); // class안에는 array을 두면 안된다.
    private string m_FilePath = string.Empty;

    public GameOption()
    {
        m_FilePath = Util.GetSavePath() + "/EFIPhoneOption.itb";
        ReadOption();
    }

    void ReadOption()
    {
        if (!File.Exists(m_FilePath))
        {
            WriteOption();
        }
        byte[] DataBuffer = File.ReadAllBytes(m_FilePath);
        // A length mismatch means the file does not match the current OptionData layout, so it is
        // replaced rather than unmarshalled.
        if (DataBuffer.Length == IPhoneMarshal.GetStructSize(new OptionData()))
        {
            this.m_OptionData = (NetMng.GetByteToStruct(this.m_OptionData, DataBuffer) as OptionData);            
			// A stored NetWorkFirstConnect of false sets LocalDataMng.m_bFirstUser to true.
			if(!m_OptionData.NetWorkFirstConnect)
				LocalDataMng.m_bFirstUser	= true;
        }
        else
        {
            File.Delete(m_FilePath);
            WriteOption();
        }
    }

    public void WriteOption()
    {
        byte[] DataBuffer = NetMng.GetStructToByte((m_OptionData));
        File.WriteAllBytes(m_FilePath, DataBuffer);

        Debug.Log("WriteOption ...");
    }// End of func

}
