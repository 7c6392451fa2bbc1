/*
 * Defines one career stage row: per-language explanation texts, unlock rules, and the scoring that
 * turns a race result into a clear flag and a prize tier. It also defines the CareerStage store,
 * which loads every row from a bundled table chosen by platform. CareerStage reads the table in
 * its constructor, and its index-based helpers fetch a row and delegate to it. Scoring is driven
 * by ClearType, ClearValue and the three BadgeValue thresholds from the table, each tested from
 * index 0 upward.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GS_ST;
using UnityEngine;

public class CareerStageData
{
	public uint			Index;
	public string 		StageName;
	public byte			LimitType;
	public uint			LimitValue;
	public byte			GameMode;
	public ushort		NeededRankPoint;
	public byte			NeededUserLevel;	
	public byte			ChallengeType;
	public uint			ChallengeValue;
	public uint			TrackIndex;
	public byte			ClearType;
	/// <summary>
	/// A byte, so time limits and order limits compared against it range from 0 to 255.
	/// </summary>
	public byte			ClearValue;
	public ushort		Reward_GP;
	public ushort		Reward_EXP;
	public byte			Reward_SkillPoint;
	public uint			Reward_ItemIndex;
	
	public string		GameModeName;
	
	/// <summary>
	/// Three prize thresholds. The first index whose test passes decides the prize, as value index
	/// + 1.
	/// </summary>
	public byte[] 	    BadgeValue = new byte[3];
	/// <summary>
	/// Seven entries, filled from the table by WinUtil.UTableToST along with the other fields.
	/// </summary>
	public ushort[]		JoinAI = new ushort[7];
	public string		Gold_Explain_en;
	public string		Silver_Explain_en;
	public string		Bronze_Explain_en;
	public string		Rank_Explain_en;
	public string		Explain_en;
	public string		Gold_Explain_jp;
	public string		Silver_Explain_jp;
	public string		Bronze_Explain_jp;
	public string		Rank_Explain_jp;
	public string		Explain_jp;
	public string		Gold_Explain_kr;
	public string		Silver_Explain_kr;
	public string		Bronze_Explain_kr;
	public string		Rank_Explain_kr;
	public string		Explain_kr;
	public string		Gold_Explain_ru;
	public string		Silver_Explain_ru;
	public string		Bronze_Explain_ru;
	public string		Rank_Explain_ru;
	public string		Explain_ru;
	public string		Gold_Explain_de;
	public string		Silver_Explain_de;
	public string		Bronze_Explain_de;
	public string		Rank_Explain_de;
	public string		Explain_de;
	public string		Gold_Explain_it;
	public string		Silver_Explain_it;
	public string		Bronze_Explain_it;
	public string		Rank_Explain_it;
	public string		Explain_it;
	public string		Gold_Explain_es;
	public string		Silver_Explain_es;
	public string		Bronze_Explain_es;
	public string		Rank_Explain_es;
	public string		Explain_es;
	public string		Gold_Explain_cn;
	public string		Silver_Explain_cn;
	public string		Bronze_Explain_cn;
	public string		Rank_Explain_cn;
	public string		Explain_cn;
	public string		Gold_Explain_fr;
	public string		Silver_Explain_fr;
	public string		Bronze_Explain_fr;
	public string		Rank_Explain_fr;
	public string		Explain_fr;
	
	/// <summary>
	/// Picks the gold text for ClientMain.LANGUAGETYPE. A language without a case gets an empty
	/// string, and the other Get...Explain methods follow the same pattern.
	/// </summary>
	public string GetGoldExplain()
	{
		switch (ClientMain.LANGUAGETYPE)
		{
		case _LANGUAGETYPE_.en :
			return Gold_Explain_en;
		case _LANGUAGETYPE_.jp :
			return Gold_Explain_jp;
		case _LANGUAGETYPE_.kr :
			return Gold_Explain_kr;
		case _LANGUAGETYPE_.ru :
			return Gold_Explain_ru;
		case _LANGUAGETYPE_.de :
			return Gold_Explain_de;
		case _LANGUAGETYPE_.it :
			return Gold_Explain_it;
		case _LANGUAGETYPE_.es :
			return Gold_Explain_es;				
		case _LANGUAGETYPE_.cn :
			return Gold_Explain_cn;				
		case _LANGUAGETYPE_.fr :
			return Gold_Explain_fr;				
		}
		return string.Empty;
	}
	
	public string GetSilverExplain()
	{
		switch (ClientMain.LANGUAGETYPE)
		{
		case _LANGUAGETYPE_.en :
			return Silver_Explain_en;
		case _LANGUAGETYPE_.jp :
			return Silver_Explain_jp;
		case _LANGUAGETYPE_.kr :
			return Silver_Explain_kr;
		case _LANGUAGETYPE_.ru :
			return Silver_Explain_ru;
		case _LANGUAGETYPE_.de :
			return Silver_Explain_de;
		case _LANGUAGETYPE_.it :
			return Silver_Explain_it;
		case _LANGUAGETYPE_.es :
			return Silver_Explain_es;				
		case _LANGUAGETYPE_.cn :
			return Silver_Explain_cn;				
		case _LANGUAGETYPE_.fr :
			return Silver_Explain_fr;				
		}
		return string.Empty;
	}
	
	public string GetBronzeExplain()
	{
		switch (ClientMain.LANGUAGETYPE)
		{
		case _LANGUAGETYPE_.en :
			return Bronze_Explain_en;
		case _LANGUAGETYPE_.jp :
			return Bronze_Explain_jp;
		case _LANGUAGETYPE_.kr :
			return Bronze_Explain_kr;
		case _LANGUAGETYPE_.ru :
			return Bronze_Explain_ru;
		case _LANGUAGETYPE_.de :
			return Bronze_Explain_de;
		case _LANGUAGETYPE_.it :
			return Bronze_Explain_it;
		case _LANGUAGETYPE_.es :
			return Bronze_Explain_es;				
		case _LANGUAGETYPE_.cn :
			return Bronze_Explain_cn;				
		case _LANGUAGETYPE_.fr :
			return Bronze_Explain_fr;				
		}
		return string.Empty;
	}
	
	public string GetRankExplain()
	{
		switch (ClientMain.LANGUAGETYPE)
		{
		case _LANGUAGETYPE_.en :
			return Rank_Explain_en;
		case _LANGUAGETYPE_.jp :
			return Rank_Explain_jp;
		case _LANGUAGETYPE_.kr :
			return Rank_Explain_kr;
		case _LANGUAGETYPE_.ru :
			return Rank_Explain_ru;
		case _LANGUAGETYPE_.de :
			return Rank_Explain_de;
		case _LANGUAGETYPE_.it :
			return Rank_Explain_it;
		case _LANGUAGETYPE_.es :
			return Rank_Explain_es;				
		case _LANGUAGETYPE_.cn :
			return Rank_Explain_cn;				
		case _LANGUAGETYPE_.fr :
			return Rank_Explain_fr;				
		}
		return string.Empty;
	}
	
	public string GetStageExplain()
	{
		switch (ClientMain.LANGUAGETYPE)
		{
		case _LANGUAGETYPE_.en :
			return Explain_en;
		case _LANGUAGETYPE_.jp :
			return Explain_jp;
		case _LANGUAGETYPE_.kr :
			return Explain_kr;
		case _LANGUAGETYPE_.ru :
			return Explain_ru;
		case _LANGUAGETYPE_.de :
			return Explain_de;
		case _LANGUAGETYPE_.it :
			return Explain_it;
		case _LANGUAGETYPE_.es :
			return Explain_es;				
		case _LANGUAGETYPE_.cn :
			return Explain_cn;				
		case _LANGUAGETYPE_.fr :
			return Explain_fr;				
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Every condition must hold; each failing check only clears ActiveOk, so the order of checks
	/// does not matter. For example, NeededRankPoint 200 with MedalPoint 150 gives false even when
	/// the level requirement is met.
	/// </summary>
	public bool IsPossibleActive(int MedalPoint, int UserLevel)
	{						
		bool ActiveOk = true;
		
		if ( MedalPoint < NeededRankPoint )
		{
			ActiveOk = false;
		}
		
		if ( UserLevel < NeededUserLevel )
		{
			ActiveOk = false;
		}
		
		// With LimitType 1 the stage also needs the user to own the package item whose number is
		// LimitValue. Any other LimitType adds no condition.
		if ( LimitType == 1 )  //package
		{
			if ( !DataMng.m_UserInfo.IsHavingPackageItem( (int)LimitValue ) )
			{
				ActiveOk = false;
			}
		}
		
		return ActiveOk;
	}
	
	public eGameMode GetGameMode()
	{
		return (eGameMode)GameMode;
	}
	
	public eClearType GetClearType()
	{
		return (eClearType)ClearType;
	}
	
	/// <summary>
	/// Returns whether the stage counts as cleared and sets PrizeType from the badge thresholds of
	/// this stage's ClearType. PrizeType starts at Prize_None, so every path that returns without
	/// setting it reports no prize.
	/// </summary>
	public bool GetStageResult(int Order, float DiffTime, int RemainHeartNum, int CollectCubeNum, float LapTime, bool bWin, out eCareerPrizeType PrizeType)
	{
		PrizeType = eCareerPrizeType.Prize_None;
		
		// Incremented so that first place compares as 1 against ClearValue and BadgeValue, and
		// against the Order != 1 test for one-versus-one.
		Order++;
		eClearType Type = GetClearType();
		switch (Type)
		{
			case eClearType.ClearType_TimeLimit :
			{	
				// A lap time above ClearValue fails. The time left over (ClearValue - LapTime)
				// then selects the badge: with ClearValue 60, LapTime 50 and BadgeValue {15, 10,
				// 5}, the margin of 10 fails index 0 and passes index 1, giving prize value 2.
				if (bWin == false || LapTime > ClearValue)
				{	//패배 했거나. 설정된 시간내에 완주하지 못한 경우.
					PrizeType = eCareerPrizeType.Prize_None;
					return false;
				}
				
				for (int i = 0 ; i < 3 ; ++i)
				{
					if (ClearValue - LapTime >= BadgeValue[i])
					{
						PrizeType = (eCareerPrizeType)(i + 1);
						break;
					}
				}
				
				if (PrizeType == eCareerPrizeType.Prize_None)
				{	//포인트가 충족되었으나 뱃지 조건에 만족하지 못한경우 Copper는 준다.
					PrizeType = eCareerPrizeType.Prize_Copper;
				}
				
				return true;
			}
			case eClearType.ClearType_UserTeamWin :
			{
				if (bWin == false)
				{	//패배
					PrizeType = eCareerPrizeType.Prize_None;
					return false;
				}
				
				// With ClearValue 3, finishing fourth (Order 4 after the increment) returns false.
				if (Order > ClearValue)
				{	//조건보다 낮은 순위로 패배
					return false;
				}
				
				// With BadgeValue {1, 2, 3}, second place passes at index 1 and gets prize value
				// 2. If no badge matches, the method still returns true with Prize_None, because
				// this case has no Copper fallback.
				for (int i = 0 ; i < 3 ; ++i)
				{
					if (Order <= BadgeValue[i])
					{
						PrizeType = (eCareerPrizeType)(i + 1);
						break;
					}
				}
				
				return true;
			}
			case eClearType.ClearType_GoalIN :
			{	
				if (bWin == false)
				{
					PrizeType = eCareerPrizeType.Prize_None;
					return false;
				}
				
				if (Order > ClearValue)
				{	//조건보다 낮은 순위로 패배
					return false;
				}
				
				for (int i = 0 ; i < 3 ; ++i)
				{
					if (Order <= BadgeValue[i])
					{
						PrizeType = (eCareerPrizeType)(i + 1);
						break;
					}
				}
				
				return true;
			}
			case eClearType.ClearType_PrivateOrder :
			{
				// Unlike the two cases above, bWin is not checked; only the placing matters.
				if (Order > ClearValue)
				{	//조건보다 낮은 순위로 패배
					return false;
				}
				
				for (int i = 0 ; i < 3 ; ++i)
				{
					if (Order <= BadgeValue[i])
					{
						PrizeType = (eCareerPrizeType)(i + 1);
						break;
					}
				}
				
				return true;
			}
			case eClearType.ClearType_OneVSOneWin :
			{
				// Only first place clears. DiffTime is then measured against each threshold, and a
				// win below every threshold still gets Copper.
				if (Order != 1)
				{	//패배
					PrizeType = eCareerPrizeType.Prize_None;
					return false;
				}
				
				for (int i = 0 ; i < 3 ; ++i)
				{
					if (DiffTime >= BadgeValue[i])
					{
						PrizeType = (eCareerPrizeType)(i + 1);
						break;
					}
				}
				
				if (PrizeType == eCareerPrizeType.Prize_None)
				{	//포인트가 충족되었으나 뱃지 조건에 만족하지 못한경우 Copper는 준다.
					PrizeType = eCareerPrizeType.Prize_Copper;
				}
				
				return true;
			}
			case eClearType.ClearType_CollectCube :
			{
				// Clears only when a badge threshold is met: more cubes is better, and a win at a
				// good enough placing with too few cubes returns false.
				if (bWin == true && Order <= ClearValue)
				{
					for (int i = 0 ; i < 3 ; ++i)
					{
						if (CollectCubeNum >= BadgeValue[i])
						{
							PrizeType = (eCareerPrizeType)(i + 1);
							return true;
						}
					}
				}
				PrizeType = eCareerPrizeType.Prize_None;
				return false;
			}
			case eClearType.ClearType_NoCollision :
			{
				if (bWin == true && Order <= ClearValue)
				{
					for (int i = 0 ; i < 3 ; ++i)
					{
						// Same scheme as CollectCube, but counting the hearts left.
						if (RemainHeartNum >= BadgeValue[i])
						{
							PrizeType = (eCareerPrizeType)(i + 1);
							return true;
						}
					}
				}
				PrizeType = eCareerPrizeType.Prize_None;
				return false;
			}
			case eClearType.ClearType_LastSurvival :
			{
				// Placing alone decides, as in PrivateOrder, but a miss here explicitly resets
				// PrizeType to Prize_None.
				if (Order > ClearValue)
				{	//조건보다 낮은 순위로 패배
					PrizeType = eCareerPrizeType.Prize_None;
					return false;
				}
				
				for (int i = 0 ; i < 3 ; ++i)
				{
					if (Order <= BadgeValue[i])
					{
						PrizeType = (eCareerPrizeType)(i + 1);
						break;
					}
				}
				return true;
			}
			case eClearType.ClearType_NoBlackCube :
			{
				// Lower is better here: CollectCubeNum must be at or below a threshold. Neither
				// bWin nor Order is checked.
				for (int i = 0 ; i < 3 ; ++i)
				{
					if (CollectCubeNum <= BadgeValue[i])
					{
						PrizeType = ((eCareerPrizeType)i + 1);
						return true;
					}
				}					
				PrizeType = eCareerPrizeType.Prize_None;
				return false;
			}
			default :
			{
				ClientMain.DebugMsg("Single Play ClearType Error");
				return false;
			}
		}
	}
}

/// <summary>
/// Store of CareerStageData rows keyed by Index. The index helpers fetch a row with
/// GetCareerStageData and call into it.
/// </summary>
public class CareerStage : ResMng
{
	private string m_BasicStageFName = "ItemData/XML/CareerStage";
	
	public CareerStage()
	{
		ParseDataTableCareerStage();
	}
	
	public CareerStageData GetCareerStageData(uint Index)
	{
		return GetDataByIndex(Index) as CareerStageData;
	}
	
	public eGameMode GetGameMode(uint Index)
	{
		return GetCareerStageData(Index).GetGameMode();
	}
	
	public eClearType GetClearType(uint Index)
	{
		return GetCareerStageData(Index).GetClearType();
	}
	
	/// <summary>
	/// Fills in the user's level from DataMng.m_UserInfo, so callers supply only the medal points.
	/// </summary>
	public bool IsPossibleActive(uint Index, int MedalPoint)
	{
		CareerStageData Data = GetCareerStageData(Index);
		return Data.IsPossibleActive(MedalPoint, DataMng.m_UserInfo.GetLevel());
	}
	
	//--------------------------------------------//
	// Parse Function                             //
	//--------------------------------------------//
	
	private void ParseDataTableCareerStage()
	{
		UnityTable oStage = new UnityTable();
		// The OS X platforms load a separate _mac table; every other platform loads the default
		// one. The field is overwritten here, so its initial value is used only if parsing never
		// runs.
		if (Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
		{
			m_BasicStageFName = "ItemData/XML/CareerStage_mac";
		}
		else 
		{
			m_BasicStageFName = "ItemData/XML/CareerStage";
		}
		TextAsset txt = (TextAsset)Resources.Load( m_BasicStageFName );
		
		StringReader sr = new StringReader(txt.text);
		oStage.ReadFile( sr );
		
		MakeData(oStage);
	}
	
	void MakeData(UnityTable oTable)
	{
		CareerStageData[] kArray = WinUtil.UTableToST<CareerStageData>(oTable);
		foreach (CareerStageData itor in kArray)
		{
			// Each row is stored under its Index, which GetCareerStageData uses for lookup.
			Add(itor.Index, itor);
		}
	}
}
