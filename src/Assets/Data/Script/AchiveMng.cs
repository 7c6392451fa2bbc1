/*
 * Loads the achievement table from a bundled text resource into this ResMng store, then tests each
 * unfinished achievement against career progress, owned cars, user level and flags from the last
 * multiplayer race. SetCheckData has to run before CheckAchivement, because the race-based checks
 * only read what it stored in m_CheckData. Each newly met achievement sends its GP reward to the
 * server, goes into a static queue and shows a message in the current language. The whole set is
 * then saved once through the local user data, and UpdateAchive later drains the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GS_ST;
using UnityEngine;

public class AchiveMng : ResMng
{
	private const string m_strSkillListFName = "ItemData/XML/Achivement";
	/// <summary>
	/// Holds the results of the most recent race. SetCheckData overwrites every flag on each call,
	/// so the flags describe only the latest race, while the rank goes through AddRank.
	/// </summary>
	private CheckData m_CheckData = new CheckData();
	
	/// <summary>
	/// Static, so every AchiveMng instance shares one queue. CheckAchivement fills it and
	/// ProcessEventQueue empties it.
	/// </summary>
	static Queue m_EventQueue = new Queue();
	
	public AchiveMng()
	{
        // The table is parsed in the constructor, so GetAchivementData and GetAchivementDataArray
        // work as soon as the object exists.
        ParseDataTableAchiveList();
	}
	
	public AchivementData GetAchivementData(uint Index)
	{
		// The as cast yields null when the stored object is not an AchivementData.
		return GetDataByIndex(Index) as AchivementData;
	}
	
	public AchivementData[] GetAchivementDataArray()
	{
		return ToArray(typeof(AchivementData)) as AchivementData[];
	}
	
	public void InitAchiveMng()
	{	
	}
	
	public void OnCompleteAchiveMentData()
	{
		EFLocalServer.m_LocalDataMng.GetLocalUserData().SaveAchiveMent();
	}
	
	/// <summary>
	/// Only stores values; nothing is checked until CheckAchivement runs.
	/// </summary>
	public void SetCheckData(int Rank, 
		bool PerfectRace, 
		bool AllRetireWin, 
		bool DiffTimeWin, 
		bool OneFriendPlay, 
		bool ThreeFriendPlayWin, 
		bool FirstCompleteRace, 
		bool FirstRaceWin)
	{
		m_CheckData.AddRank(Rank);
		m_CheckData.PerfectRaceInMulti = PerfectRace;
		m_CheckData.AllRetireWinInMulti = AllRetireWin;
		m_CheckData.DiffTimeWinInMulti = DiffTimeWin;
		m_CheckData.OneFriendPlayInMulti = OneFriendPlay;
		m_CheckData.ThreeFriendPlayWinInMulti = ThreeFriendPlayWin;
		m_CheckData.FirstCompleteRaceInMulti = FirstCompleteRace;
		m_CheckData.FirstRaceWinInMulti = FirstRaceWin;
	}
	
	/// <summary>
	/// Returns true when at least one achievement became clear during this call. Achievements that
	/// were already clear are skipped, so their rewards and messages are not repeated.
	/// </summary>
	public bool CheckAchivement()
	{
		bool ClearSomething = false;
		
		ChallengeType Type;
		AchivementData[] Achivements = GetAchivementDataArray();
		foreach ( AchivementData Achivement in Achivements )
		{
			if ( Achivement.IsClear )
			{
				continue;
			}
			
			// CTypeNum from the table selects the check. Some checks also use ClearValue as a
			// threshold, a count or an energy type.
			Type = (ChallengeType)Achivement.CTypeNum;
			switch ( Type )
			{
			case ChallengeType.CareerRank :
				Achivement.IsClear = _CheckCareerRank( Achivement.ClearValue );
				break;
			case ChallengeType.CareerGold :
				Achivement.IsClear = _CheckCareerGold();
				break;
			case ChallengeType.GrandPrixGold :
				Achivement.IsClear = _CheckGrandPrixGold();
				break;
			case ChallengeType.TimeAttack_AllChallenge :
				Achivement.IsClear = _CheckTimeAttack_AllChallenge();
				break;
			case ChallengeType.TimeAttack_Order :
				Achivement.IsClear = _ChecktimeAttack_Order( Achivement.ClearValue );
				break;
			case ChallengeType.PerfectRace :
				Achivement.IsClear = _CheckPerfectRace();
				break;
			case ChallengeType.AllMapWin :
				Achivement.IsClear = _CheckAllMapWin();
				break;
			case ChallengeType.AllRetireWin :
				Achivement.IsClear = _CheckAllRetireWin();
				break;
			case ChallengeType.DiffTimeWin :
				Achivement.IsClear = _CheckDiffTimeWin();
				break;
			case ChallengeType.ContinuouslyWin :
				Achivement.IsClear = _CheckContinuouslyWin(Achivement.ClearValue);
				break;
			case ChallengeType.UserLevel :
				Achivement.IsClear = _CheckUserLevel( Achivement.ClearValue );
				break;
			case ChallengeType.FriendPlay :
				Achivement.IsClear = _CheckFriendPlay();
				break;
			case ChallengeType.ThreeFriendPlayWin :
				Achivement.IsClear = _CheckThreeFriendPlayWin();
				break;
			case ChallengeType.FirstBuyCar :
				Achivement.IsClear = _CheckFirstBuyCar();
				break;
			case ChallengeType.BuyCarInType :
				Achivement.IsClear = _CheckBuyCarInType((EnergyType)Achivement.ClearValue);
				break;
			case ChallengeType.CarFullTunning :
				Achivement.IsClear = _CheckCarFullTunning(Achivement.ClearValue);
				break;
			case ChallengeType.TutorialComplete :
				Achivement.IsClear = _CheckTutorial();
				break;
			case ChallengeType.FirstCompleteRace :
				Achivement.IsClear = _CheckFirstCompleteRace();
				break;
			case ChallengeType.FirstWinInTheMutiPlay :
				Achivement.IsClear = _CheckFirstWinInTheMultiPlay();
				break;
			default :
				// An unknown type leaves IsClear false, because only uncleared entries reach this
				// switch.
				ClientMain.WarningMsg("CheckAchivement Error Type : " + Type);
				break;
			}

			if ( Achivement.IsClear )
			{
				ClearSomething = true;
				// A newly cleared achievement is set to full progress, its RewardGP goes to the
				// server in a CG_UpGp packet, and it is queued for ProcessEventQueue.
				Achivement.fPercent = 100.0f;
				
				CG_UpGp pPacket = new CG_UpGp();
				pPacket.iGp = Achivement.RewardGP;
				NetMng.Send( (byte)65, pPacket );
				
				m_EventQueue.Enqueue(Achivement);
				// A language with no case here shows no message, but the achievement still counts
				// as cleared.
				switch(ClientMain.LANGUAGETYPE)
				{
				case _LANGUAGETYPE_.en:
					ClientMain.ShowMessage(Achivement.SuccessMsg_en);
				break;
				
				case _LANGUAGETYPE_.jp:
					ClientMain.ShowMessage(Achivement.SuccessMsg_jp);
					break;
					
				case _LANGUAGETYPE_.kr:
					ClientMain.ShowMessage(Achivement.SuccessMsg_kr);
					break;
					
				case _LANGUAGETYPE_.ru:
					ClientMain.ShowMessage(Achivement.SuccessMsg_ru);
					break;
					
				case _LANGUAGETYPE_.de:
					ClientMain.ShowMessage(Achivement.SuccessMsg_de);
					break;
					
				case _LANGUAGETYPE_.cn:
					ClientMain.ShowMessage(Achivement.SuccessMsg_cn);
					break;
					
				case _LANGUAGETYPE_.it:
					ClientMain.ShowMessage(Achivement.SuccessMsg_it);
					break;
					
				case _LANGUAGETYPE_.es:
					ClientMain.ShowMessage(Achivement.SuccessMsg_es);
					break;
					
				case _LANGUAGETYPE_.fr:
					ClientMain.ShowMessage(Achivement.SuccessMsg_fr);
					break;
				}
			}
		}
		// The achievements are saved once after the loop, and only if something changed.
		if ( ClearSomething )
		{
			EFLocalServer.m_LocalDataMng.GetLocalUserData().SaveAchiveMent();
		}
		return ClearSomething;
	}
		
	public void UpdateAchive()
	{
		ProcessEventQueue();
	}
	
	public void ProcessEventQueue()
	{
		// Dequeues every entry until the shared queue is empty.
		while ( m_EventQueue.Count > 0 )
		{
			AchivementData Data = m_EventQueue.Dequeue() as AchivementData;
		}
	}
	
	private bool _CheckCareerRank( int Rank )
	{
		ECareerRank MyRank = DataMng.GetCareerMng().CalulateRank();
		// Compares the underlying value of the calculated career rank with ClearValue, so any rank
		// value at or above the threshold clears.
		if ( (int)MyRank >= Rank )
		{
			return true;
		}
		
		return false;
	}
	
	private bool _CheckCareerGold()
	{
		return DataMng.GetCareerMng().IsAllGoldMedal();
	}
	
	private bool _CheckGrandPrixGold()
	{
		return DataMng.GetCareerMng().IsGrandPrixAllGoldTrophy();
	}
	
	private bool _CheckPerfectRace()
	{
		return m_CheckData.PerfectRaceInMulti;
	}
	
	private bool _CheckAllRetireWin()
	{
		return  m_CheckData.AllRetireWinInMulti;
	}
	
	private bool _CheckDiffTimeWin()
	{
		return m_CheckData.DiffTimeWinInMulti;
	}
	
	private bool _CheckUserLevel( int LimitedUserLevel )
	{
		return DataMng.m_UserInfo.GetLevel() >= LimitedUserLevel;
	}
	
	private bool _CheckFriendPlay()
	{
		return m_CheckData.OneFriendPlayInMulti;
	}
	
	private bool _CheckThreeFriendPlayWin()
	{
		return m_CheckData.ThreeFriendPlayWinInMulti;
	}
	
	private bool _CheckFirstCompleteRace()
	{
		return m_CheckData.FirstCompleteRaceInMulti;
	}
	
	private bool _CheckFirstWinInTheMultiPlay()
	{
		return m_CheckData.FirstRaceWinInMulti;
	}
	
	private bool _CheckContinuouslyWin(int WinNum)
	{
		// Only streaks of 3 and 10 are recognised; any other ClearValue returns false.
		if (WinNum == 3)
		{
			return m_CheckData.IsThreeContinusWin();
		}
		else if (WinNum == 10)
		{
			return m_CheckData.IsTenContinusWin();
		}
		return false;
	}
	
	private bool _CheckFirstBuyCar()
	{
		// Clears once the owned car list holds two or more cars.
		if (DataMng.GetMyHavingCarList().GetCount() >= 2)
		{
			return true;
		}
		return false;
	}
	
	private bool _CheckBuyCarInType(EnergyType eType)
	{
		// Goes through every car item in the catalogue and skips cars with SellType 2. A matching
		// car is one whose energy type equals eType, or any car when eType is ALLENERGY_TYPE, and
		// each matching car needs at least one owned item ID for its Index. The first match with
		// no owned ID returns false; if no car matches at all, the result is true.
		ItemMng.ItemData[] CarArry = DataMng.GetItemMng().GetItemListByCondition(0, -1, ItemMng.ITEMTYPE.IT_CAR);
		foreach (ItemMng.ItemData Car in CarArry)
		{	
			bool Valid = false;
			if (Car.SellType == 2)
			{
				continue;
			}
			
			if (eType != EnergyType.ALLENERGY_TYPE)
			{
				if(Car.EnergyType == (int)eType)
				{
					Valid = true;
				}
			}
			
			else
			{
				Valid = true;
			}
			
			if (Valid)
			{
				uint[] IndexArry = DataMng.GetItemMng().FindItemIDListByIndex(Car.Index);
				if (IndexArry.Length == 0)
				{
					return false;
				}
			}
		}
		return true;
	}
	
	private bool _CheckCarFullTunning(int FullTunningCarNum)
	{
		if (DataMng.GetMyHavingCarList().GetCountFullTunningCar() >= FullTunningCarNum)
		{
			return true;
		}
		return false;
	}
	
	private bool _CheckTutorial()
	{
		// The tutorial counts as done when career tree 1 has any medal, as judged by
		// CareerTreeData.IsClear.
		CareerTreeData TreeData = DataMng.GetCareerMng().GetCareerTreeData(1);
		if (TreeData.IsClear())
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns false, so achievements of this type are never cleared by CheckAchivement.
	/// </summary>
	private bool _CheckTimeAttack_AllChallenge()
	{
		return false;
	}
	
	private bool _ChecktimeAttack_Order(int LimitRank)
	{
		SceneTimeAttack sceneTA = ClientMain.GetScene(ESceneID.EScene_TimeAttack) as SceneTimeAttack;
		// A lower rank number is better here: a best rank of 2 against a LimitRank of 3 clears.
		if (sceneTA.GetBestRank() <= LimitRank)
		{
			return true;
		}
		
		return false;
	}
	
	private bool _CheckAllMapWin()
	{
		// Returns false, so AllMapWin achievements stay uncleared.
		return false;
	}
		
	//--------------------------------------------//
	// Parse Function                             //
	//--------------------------------------------//
	
	private void ParseDataTableAchiveList()
	{		
		UnityTable oAchive = new UnityTable();
		// The loaded TextAsset is read as text and parsed by UnityTable before rows become
		// objects.
		TextAsset txt = (TextAsset)Resources.Load(m_strSkillListFName);
		
		StringReader sr = new StringReader(txt.text);
		oAchive.ReadFile( sr );
		
		MakeData(oAchive);
	}

	void MakeData(UnityTable oTable)
	{
		// Each row becomes an AchivementData and is stored under its own Index, which
		// GetAchivementData later looks up.
		AchivementData[] kArray = WinUtil.UTableToST<AchivementData>(oTable);
		foreach (AchivementData itor in kArray)
		{
			Add(itor.Index, itor);
		}
	}
}
