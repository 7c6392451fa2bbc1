/*
 * One achievement record: identifiers, challenge and clear settings, rewards, clear state, and
 * explanation and success texts in nine languages. GetExplain chooses the explanation matching
 * ClientMain.LANGUAGETYPE. Success texts are stored with no selector in this class.
 */
using UnityEngine;

public class AchivementData
{
	public uint			Index;
	public string		Identify;
	public string		AchiveName;
	public int			AchiveType;
	public string		ChallengeType;
	public string		IconName;
	public int			CTypeNum;
	public int			ClearValue;
	public int			GameCenterPoint;
	public int			RewardGP;
	public string		Explain_en;
	public string		Explain_jp;
	public string		Explain_kr;
	public string		Explain_ru;
	public string		Explain_de;
	public string		Explain_cn;
	public string		Explain_it;
	public string		Explain_es;
	public string		Explain_fr;
	public string		SuccessMsg_en;
	public string		SuccessMsg_jp;
	public string		SuccessMsg_kr;
	public string		SuccessMsg_ru;
	public string		SuccessMsg_de;
	public string		SuccessMsg_cn;
	public string		SuccessMsg_it;
	public string		SuccessMsg_es;
	public string		SuccessMsg_fr;
	public float		fPercent;
	public bool			IsClear;
	public bool			IsReaderBoardClear;

	/// <summary>
	/// Any language value not listed yields an empty string rather than falling back to English.
	/// </summary>
	public string GetExplain()
	{
		switch (ClientMain.LANGUAGETYPE) 
		{
		case _LANGUAGETYPE_.en: return Explain_en;
		case _LANGUAGETYPE_.jp: return Explain_jp;
		case _LANGUAGETYPE_.kr: return Explain_kr;
		case _LANGUAGETYPE_.ru: return Explain_ru;
		case _LANGUAGETYPE_.de: return Explain_de;
		case _LANGUAGETYPE_.it: return Explain_it;
		case _LANGUAGETYPE_.es: return Explain_es;
		case _LANGUAGETYPE_.fr: return Explain_fr;
		case _LANGUAGETYPE_.cn: return Explain_cn;
		default: break;
		}

		return string.Empty;
	}
}
