/*
 * Saves and loads the local player's data as six binary files in the save path: user info, career,
 * cars, items, achievements and time-attack records. Each Save method collects current data from
 * DataMng, marshals it to bytes and passes it to SaveData, which prefixes a 20-byte version
 * header. Each Read method goes through ReadFile, which strips that header, then checks the
 * payload length and unmarshals into the public fields. Subclasses override the Read methods to
 * accept older layouts.
 */
using UnityEngine;
using System.IO;
using GS_ST;

public class LocalUserData
{
	public const string SAVE_VERSION = "1.3";
	/// <summary>
	/// Fixed width of the version header at the start of every file; the payload always begins at
	/// this offset.
	/// </summary>
	public const int VERSION_STRING_SIZE = 20;
	
	public const string m_UserFileName = "/Data00.itb";
	public const string m_CareerFileName = "/Data01.itb";
	public const string m_CarFileName = "/Data02.itb";
	public const string m_ItemFileName = "/Data03.itb";
	public const string m_AchiveFileName = "/Data04.itb";
	public const string m_TimeAttackFileName = "/Data05.itb";
	
	public EfUserCommonInfo m_UserInfo = new EfUserCommonInfo();
	public GC_CareerInfo m_CareerInfo = new GC_CareerInfo();
	
	public EfCarInfo[] m_ArrCarInfo = new EfCarInfo[0];
	public EfNormalItemInfo[] m_ArrNormalItemInfo = new EfNormalItemInfo[0];

	public LocalUserData()
	{
		
	}
	
	protected byte[] GetVersionByte()
	{
		byte[] btVersion = NetMng.GetStringToByte(SAVE_VERSION, VERSION_STRING_SIZE);
		return btVersion;
	}
	
	protected string GetVersionString(byte[] btVersion)
	{
		string strVersion = NetMng.GetByteToString(btVersion);
		return strVersion;
	}
	
	/// <summary>
	/// Decodes the first 20 bytes as the version text, so the data passed in must be at least that
	/// long.
	/// </summary>
	protected string GetFileVersion(byte[] btData)
	{
		byte[] btVersion = new byte[VERSION_STRING_SIZE];
		NetObject.memcpy(ref btVersion, 0, btData, VERSION_STRING_SIZE);
		string strVersion = GetVersionString(btVersion);
		return strVersion;
	}
	
	/// <summary>
	/// Returns the bytes after the header; a 120-byte file, for example, yields a 100-byte payload.
	/// </summary>
	protected byte[] GetDataExceptVersion(byte[] btData)
	{
		byte[] btDataNew = new byte[btData.Length - VERSION_STRING_SIZE];
		NetObject.memcpy(ref btDataNew, btData, VERSION_STRING_SIZE, (btData.Length - VERSION_STRING_SIZE));
		return btDataNew;	
	}

	
	// Save, Read Logic
	protected void SaveData(string FilePathName, byte[] btData)
	{
		byte[] btDataNew = new byte[btData.Length + VERSION_STRING_SIZE];
		NetObject.memcpy(ref btDataNew, 0, GetVersionByte(), VERSION_STRING_SIZE);
		NetObject.memcpy(ref btDataNew, VERSION_STRING_SIZE, btData, btData.Length);
		
		File.WriteAllBytes(FilePathName, btDataNew);
	}
	
	protected string ReadFile(string FileName, out byte[] btData)
	{
		string strFileName = FileName;

		// A missing file returns an empty version and a one-byte dummy array. Every reader rejects
		// both, so an absent file reads as false instead of throwing.
		if(!File.Exists(strFileName)) {
			btData = new byte[1];
			return string.Empty;
		}

		byte[] btReadData = File.ReadAllBytes(strFileName);
		string strVersion = GetFileVersion(btReadData);
		btData = GetDataExceptVersion(btReadData);
		
		return strVersion;
	}	
	
	// User Logic -----------------------------------------------------------------------------
	public virtual void SaveUserInfo()
	{
		string filePath = Util.GetSavePath() + m_UserFileName;

		m_UserInfo = DataMng.m_UserInfo;
		// Nickname and password are re-encoded from NetMng's current values at the lengths of the
		// existing buffers, which keeps the record size fixed.
		m_UserInfo.sNickname = NetMng.GetStringToByte(NetMng.m_GameCenterNickName, m_UserInfo.sNickname.Length);
		m_UserInfo.sPassword = NetMng.GetStringToByte(NetMng.m_strPassWd, m_UserInfo.sPassword.Length);

		byte[] btData = NetMng.GetStructToByte(m_UserInfo);
		SaveData(filePath, btData);
	}
	
	public virtual bool ReadUserInfo()
	{
		// 파일이 있는 확인
		byte[] btData;
		string strVersion = ReadFile(Util.GetSavePath() + m_UserFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1){
			return false;
		}
		
		// 이후 버전 체크
		if(btData.Length == IPhoneMarshal.GetStructSize(new EfUserCommonInfo())) {
			m_UserInfo = NetMng.GetByteToStruct(m_UserInfo, btData) as EfUserCommonInfo;
			return true;
		}
		else
			return false;
	}
	
	public virtual void SaveCareerInfo()
	{
		string filePath = Util.GetSavePath() + m_CareerFileName;
				
		m_CareerInfo = DataMng.GetCareerMng().GetCareerInfo();
		byte[] btData = NetMng.GetStructToByte(m_CareerInfo);
		SaveData(filePath, btData);
	}
	
	public virtual bool ReadCareerInfo()
	{
		// 파일이 있는 확인
		byte[] btData;
		string strVersion = ReadFile(Util.GetSavePath() + m_CareerFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1){
			return false;
		}
		
		// 이후 버전 체크
		if(btData.Length == IPhoneMarshal.GetStructSize(new GC_CareerInfo())) {
			m_CareerInfo = NetMng.GetByteToStruct(m_CareerInfo, btData) as GC_CareerInfo;
			return true;
		}
		else
			return false;
	}
	
	public virtual void SaveCarInfo()
	{
		// Each car is marshalled to a fixed-size block and placed at offset i times that size.
		// Three cars of size S give a 3S payload, which ReadCarInfo splits back by the same size.
		EfCarInfo[] arCarInfo = ((EfCarInfo[])DataMng.GetMyHavingCarList().ToArray(typeof(EfCarInfo)));
		int iEachSize = IPhoneMarshal.GetStructSize(new EfCarInfo());
        byte[] btData = new byte[iEachSize * arCarInfo.Length];
		
        for (int i = 0; i < arCarInfo.Length; i++ )
        {
			byte[] btEachData = NetMng.GetStructToByte(arCarInfo[i]);
			NetObject.memcpy(ref btData, (i * iEachSize), btEachData, btEachData.Length);
        }
		
		string filePath = Util.GetSavePath() + m_CarFileName;
		SaveData(filePath, btData);
	}
	
	public virtual bool ReadCarInfo()
	{
		// 파일이 있는 확인
		byte[] btData;
		string strVersion = ReadFile(Util.GetSavePath() + m_CarFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1){
			return false;
		}
		
		int iEachSize = IPhoneMarshal.GetStructSize(new EfCarInfo());
		// Integer division sizes the array. Leftover bytes that do not fill a record are caught by
		// the check after the loop.
		m_ArrCarInfo = new EfCarInfo[btData.Length / iEachSize];
		byte[] btEachData = new byte[iEachSize];
		
		int iArrCnt = 0;	
		int i = 0;
		for(; i + iEachSize <= btData.Length; i += iEachSize) {			
			NetObject.memcpy(ref btEachData, btData, i, iEachSize);
			m_ArrCarInfo[iArrCnt] = NetMng.GetByteToStruct(new EfCarInfo(), btEachData) as EfCarInfo;
			
			++iArrCnt;
		}
		
		//현재 배열 Max값보다 크지 않아야 한다, 루프가 종료될때 정확히 이 값이어야 한다.
		if(i == btData.Length)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Builds the starting state in memory: one item, and one car that points to it through
	/// uiCarItemID. The user record's car ID is set to that car. Nothing is written to disk here.
	/// </summary>
	public virtual void CreateFirstCar(CG_NicknameCreate NickNameCreate)
	{
		m_ArrNormalItemInfo = new EfNormalItemInfo[1];
		m_ArrNormalItemInfo[0] = new EfNormalItemInfo();
		m_ArrNormalItemInfo[0].iEndDay = 0;
		m_ArrNormalItemInfo[0].uiItemID = DataMng.GetItemMng().CreateItemID();
		m_ArrNormalItemInfo[0].uiItemIndex = NickNameCreate.uiItemIndex;
		m_ArrNormalItemInfo[0].uiUID = NetMng.m_MainUID;
		
		m_ArrCarInfo = new EfCarInfo[1];
		m_ArrCarInfo[0] = new EfCarInfo();
		m_ArrCarInfo[0].iRelationship = 1; //대표차량
		m_ArrCarInfo[0].uiCarID = DataMng.GetItemMng().CreateCarID();
		m_ArrCarInfo[0].uiUID = NetMng.m_MainUID;
		m_ArrCarInfo[0].iColor = NickNameCreate.iColor;
		m_ArrCarInfo[0].iTuneColor = Util.ColorToInt(125, 125, 125); 
		m_ArrCarInfo[0].uiCarItemID = m_ArrNormalItemInfo[0].uiItemID;
		
		m_UserInfo.uiCarID = m_ArrCarInfo[0].uiCarID;
		m_UserInfo.uiUID = NetMng.m_MainUID;
	}
	
	public virtual void SaveItemInfo()
	{
		EfNormalItemInfo[] arItemInfo = ((EfNormalItemInfo[])DataMng.GetMyHavingItemList().ToArray(typeof(EfNormalItemInfo)));
		int iEachSize = IPhoneMarshal.GetStructSize(new EfNormalItemInfo());
        byte[] btData = new byte[iEachSize * arItemInfo.Length];

        for (int i = 0; i < arItemInfo.Length; i++ )
        {
			byte[] btEachData = NetMng.GetStructToByte(arItemInfo[i]);
			NetObject.memcpy(ref btData, (i * iEachSize), btEachData, btEachData.Length);
        }

		string filePath = Util.GetSavePath() + m_ItemFileName;
		SaveData(filePath, btData);		
	}
	
	public virtual bool ReadItemInfo()
	{
		// 파일이 있는 확인
		byte[] btData;
		string strVersion = ReadFile(Util.GetSavePath() + m_ItemFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1){
			return false;
		}
		
		int iEachSize = IPhoneMarshal.GetStructSize(new EfNormalItemInfo());
		// The array is sized for every record in the file, but expired ones are skipped, so
		// trailing slots stay null. Five records with two expired fill slots 0 to 2 and leave 3
		// and 4 null.
		m_ArrNormalItemInfo = new EfNormalItemInfo[btData.Length / iEachSize];
		byte[] btEachData = new byte[iEachSize];
		
		int iArrCnt = 0;	
		int i = 0;
		for(; i + iEachSize <= btData.Length; i += iEachSize)
		{			
			NetObject.memcpy(ref btEachData, btData, i, iEachSize);
			EfNormalItemInfo itemInfo = NetMng.GetByteToStruct(new EfNormalItemInfo(), btEachData) as EfNormalItemInfo;
			
			// 시간제한 아이템이라면, 시간을 체크하여, 오버됐으면, DeleteItem에 적재한다. 
			if(itemInfo.iEndDay == 0 || itemInfo.iEndDay - (long)(System.DateTime.Now 
					- new System.DateTime(1970, 1, 1, 9, 0, 0)).TotalSeconds > 0)
			{
				m_ArrNormalItemInfo[iArrCnt] = itemInfo;
				++iArrCnt;
			}
			else {
				// Expired items go to DataMng's delete list, keyed by item ID, and take no slot in
				// m_ArrNormalItemInfo.
				DataMng.GetDeleteUsertem().Add(itemInfo.uiItemID, itemInfo);
			}
		}
		
		//현재 배열 Max값보다 크지 않아야 한다, 루프가 종료될때 정확히 이 값이어야 한다.
		if(i == btData.Length)
			return true;
		else
			return false;		
	}
	
	/// <summary>
	/// Writes one byte per achievement in array order: 1 for cleared, 0 otherwise.
	/// </summary>
	public virtual void SaveAchiveMent()
	{
		AchivementData[] arData = DataMng.GetAchiveMng().GetAchivementDataArray();
		byte[] arByte = new byte[arData.Length];
		
		for(int i = 0; i < arData.Length; ++i) {
			arByte[i] = (byte)(arData[i].IsClear? 1 : 0);
		}	
		
		string filePath = Util.GetSavePath() + m_AchiveFileName;
		SaveData(filePath, arByte);		
	}
	
	public virtual bool ReadAchiveMent()
	{
		// 파일이 있는 확인
		byte[] btData;
		string strVersion = ReadFile(Util.GetSavePath() + m_AchiveFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1){
			return false;
		}
		
		AchivementData[] arData = DataMng.GetAchiveMng().GetAchivementDataArray();
	
		// Applies as many bytes as both arrays allow, so a shorter or longer file still updates
		// the overlap before returning false. A file holding a single achievement byte fails the
		// length test above and is not read.
		for(int i = 0; i < arData.Length && i < btData.Length; ++i) {
			arData[i].IsClear = (btData[i] == 1);
		}	
		
		//현재 배열 Max값보다 크지 않아야 한다, 루프가 종료될때 정확히 이 값이어야 한다.
		if(arData.Length == btData.Length)
			return true;
		else
			return false;	
	}
	
	public virtual void SaveTimeAttackRecord()
	{
		TimeAttackRecord tRecord = new TimeAttackRecord();		
		
		int nIndex = 0;
		// Records are stored in the enumeration order of the track collection, not by track ID.
		// Reading maps them back to the right tracks only if that order stays the same.
		foreach(TrackInfo eachTrack in DataMng.GetTrackList().GetValueCollection())
		{
			tRecord.RecordArray[nIndex] = eachTrack.MyBestRecord;
			++nIndex;
		}
		
		byte[] btData = NetMng.GetStructToByte(tRecord);
		string filePath = Util.GetSavePath() + m_TimeAttackFileName;
		SaveData(filePath, btData);		
	}
	
	public virtual bool ReadTimeAttackRecord()
	{
		// 파일이 있는 확인
		byte[] btData;
		string strVersion = ReadFile(Util.GetSavePath() + m_TimeAttackFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1){
			return false;
		}
		
		// 이후 버전 체크
		TimeAttackRecord tRecord = NetMng.GetByteToStruct(new TimeAttackRecord(), btData) as TimeAttackRecord;
		
		int nIndex = 0;
		foreach(TrackInfo eachTrack in DataMng.GetTrackList().GetValueCollection())
		{
			eachTrack.MyBestRecord = tRecord.RecordArray[nIndex];
			++nIndex;
		}
		
		return true;
	}	
}
