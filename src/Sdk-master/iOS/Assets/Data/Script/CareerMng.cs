/*
 * Coordinates the career tree and stage stores and tracks which tree, and which of its up to three
 * linked stages, is being played. Most queries pass straight to CareerTree or CareerStage.
 * GetSinglePlayResult scores the current stage and keeps the clear flag and prize for later reads.
 * SetCareerResult applies the server's career reply, and CalulateRank maps the total medal points
 * to a rank band.
 */
using System.Xml.Serialization;
using GS_ST;

//--------------------------------------------//
//  Career Mng
//--------------------------------------------//


public class CareerMng
{
	private CareerTree m_CareerTree = new CareerTree();
	private CareerStage m_CareerStage = new CareerStage();
	
	/// <summary>
	/// The tree index starts at 1 and the stage sub-index at 0. Sub-index values index the
	/// linked-stage array returned for the current tree.
	/// </summary>
	private uint m_CurTreeIndex = 1;
	private uint m_CurTreeSubIndex = 0;
	
	private eCareerPrizeType m_LastPrize;
	private bool m_bLastStageClear;
	private bool m_bRetry;
	
	GC_UpdateCareer m_LastCareerResult = new GC_UpdateCareer();
	
	public CareerMng()
	{	
	}
	
	//--------------------------------------------//
	// Field
	//--------------------------------------------//
	
	public void SetCurrentTreeIndex(uint uTreeIndex) 
	{
		m_CurTreeIndex = uTreeIndex;
	}
	
	public void SetCurrentTreeSubIndex(uint uTreeSubIndex)
	{
		m_CurTreeSubIndex = uTreeSubIndex;
	}
	
	public uint GetCurrentTreeIndex()
	{
		return m_CurTreeIndex;
	}
	
	public uint GetCurrentTreeSubIndex()
	{
		return m_CurTreeSubIndex;
	}
	
	public eCareerPrizeType GetLastPrize()
	{
		return m_LastPrize;
	}
	
	public void LastStageFail()
	{
		m_bLastStageClear = false;
	}
	
	public bool IsLastStageClear()
	{
		return m_bLastStageClear;
	}
	
	/// <summary>
	/// Any tree type other than TreeType_Normal counts as multi-stage, which lets GetNextCSD move
	/// forward.
	/// </summary>
	public bool IsMultiStage()
	{
		if ( GetCurTree().GetTreeType() != CareerTreeType.TreeType_Normal )
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsRetry()
	{
		return m_bRetry;
	}
	
	public void SetRetry(bool Retry)
	{
		m_bRetry = Retry;
	}
	
	//--------------------------------------------//
	// CareerTree, CareerStage Pointer Function
	//--------------------------------------------//
	
	public CareerTree GetCareerTreePtr() 
	{
		return m_CareerTree;
	}
	
	public CareerStage GetCareerStagePtr()
	{
		return m_CareerStage;
	}
	
	//--------------------------------------------//
	// Curent Data Function
	//--------------------------------------------//
	
	
	public CareerTreeData GetCurTree()
	{
		return GetCareerTreeData(m_CurTreeIndex);
	}
	
	public CareerStageData GetCurCSD()
	{
		return GetCSDfromLinkedTree(m_CurTreeIndex)[m_CurTreeSubIndex];
	}
	
	public CareerStageData GetNextCSD()
	{		
		// Moves to the next linked stage only on multi-stage trees and never past sub-index 2. On
		// a normal tree, or at the last stage, the same stage is returned again.
		if (IsMultiStage() && m_CurTreeSubIndex < 2)
		{
			m_CurTreeSubIndex++;
		}
		
		return GetCSDfromLinkedTree(m_CurTreeIndex)[m_CurTreeSubIndex];
	}
	
	//--------------------------------------------//
	// Tree Data Function
	//--------------------------------------------//
	
	public CareerTreeData GetCareerTreeData(uint uTreeIndex)
	{
		return m_CareerTree.GetDataByIndex(uTreeIndex) as CareerTreeData;
	}
	
	public CareerTreeData[] GetCareerTreeDataList()
	{
		return m_CareerTree.ToArray(typeof(CareerTreeData)) as CareerTreeData[];
	}
	
	//--------------------------------------------//
	// Stage Data Function
	//--------------------------------------------//
	
	public CareerStageData[] GetCSDfromLinkedTree(uint uTreeIndex)
	{
		return m_CareerTree.GetLinkedCSD(uTreeIndex);
	}
	
	public CareerStageData GetCareerStageData(uint uStageIndex)
	{
		return m_CareerStage.GetCareerStageData(uStageIndex);
	}
	
	//--------------------------------------------//
	// MedalPoint
	//--------------------------------------------//
	public int GetMedalPointPerOneTree(uint uTreeIndex)
	{
		return m_CareerTree.GetMedalPointPerOneSell(uTreeIndex);
	}
	
	public int GetAllMedalPoint()
	{
		return m_CareerTree.GetAllMedalPoint();
	}
	
	public int GetAllMedalCount(int iType)
	{
		return m_CareerTree.GetAllMedalCount(iType);
	}
	
	public int GetAllTrophyCount(int iType)
	{
		return m_CareerTree.GetAllTrophyCount(iType);
	}
	
	public float GetCareerProgress()
	{
		return m_CareerTree.GetCareerProgress();
	}
	
	//--------------------------------------------//
	// Condition Query
	//--------------------------------------------//
	public eGameMode GetGameMode(uint uStageIndex)
	{
		return m_CareerStage.GetGameMode(uStageIndex);
	}
	
	public eClearType GetClearType(uint uStageIndex)
	{
		return m_CareerStage.GetClearType(uStageIndex);
	}
	
	public bool IsAllGoldMedal()
	{	
		return m_CareerTree.IsAllGoldMedal();
	}
	
	public bool IsGrandPrixAllGoldTrophy()
	{
		return m_CareerTree.IsGrandPrixAllGoldTrophy();
	}
	
	//--------------------------------------------//
	// SendMedal && RecvResult
	//--------------------------------------------//
	public GC_CareerInfo GetCareerInfo()
	{
		return m_CareerTree.GetCareerInfo();
	}
	
	public void SetCareerMedalInfo(GC_CareerInfo pCareerInfo)
	{
		m_CareerTree.SetCareerMedalInfo(pCareerInfo);
	}
	
	public void SetMedalResult(uint uTreeIndex, eCareerPrizeType ePrize)
	{
		m_CareerTree.SetMedalAndRefreshActive( uTreeIndex, ePrize );
	}
	
	public void RefreshActive()
	{
		m_CareerTree.RefreshActive();
	}
	
	public bool GetSinglePlayResult(int Order, float DiffTime, int RemainHeartNum, int CollectCubeNum, float LapTime, bool bWin, out eCareerPrizeType PrizeType)
	{
		// Scores the current tree and sub-index, then keeps the clear flag and prize for
		// IsLastStageClear and GetLastPrize.
		m_bLastStageClear = GetSinglePlayResult(m_CurTreeIndex, Order, DiffTime, RemainHeartNum, CollectCubeNum, LapTime, bWin, m_CurTreeSubIndex, out PrizeType );
		m_LastPrize = PrizeType;
		return m_bLastStageClear;
	}
	
	private bool GetSinglePlayResult(uint uTreeIndex, int Order, float DiffTime, int RemainHeartNum, int CollectCubeNum, float LapTime, bool bWin, uint SubIndex, out eCareerPrizeType PrizeType)
	{
		return m_CareerTree.GetSinglePlayResult(uTreeIndex, Order, DiffTime, RemainHeartNum, CollectCubeNum, LapTime, bWin, SubIndex, out PrizeType );
	}
	
	
	public GC_UpdateCareer GetLastCareerResult()
	{
		return m_LastCareerResult;
	}
	
	public void SetCareerResult(GC_UpdateCareer pCareerResult)
	{
		m_LastCareerResult = pCareerResult;
		// A medal is applied only when btRet is 1. btCareerIndex is converted with + 1 into the
		// tree index used by this class.
		if (pCareerResult.btRet == 1)
		{
			int OriginMedalPoint = DataMng.GetCareerMng().GetAllMedalPoint();
			DataMng.GetCareerMng().SetMedalResult((uint)(pCareerResult.btCareerIndex + 1), (eCareerPrizeType)pCareerResult.btMedalKind);
			int NewMedalPoint = DataMng.GetCareerMng().GetAllMedalPoint();
			
			// The message appears only when this result moves the total across 200 points; for
			// example, going from 150 to 250 shows it, while 250 to 300 does not.
			if (OriginMedalPoint < 200 && NewMedalPoint >= 200)
			{
				ClientMain.ShowMessage("PRORAC_OPEN_EF5");
			}
		}
		// The reward values are added whatever btRet says.
		DataMng.m_UserInfo.iBP += pCareerResult.uiRewardEXP;
		DataMng.m_UserInfo.iBM += pCareerResult.uiRewardGP;
		DataMng.m_UserInfo.uiTechnicalPoint += pCareerResult.uiTechnicalPoint;
		
		// A nonzero uiItemID adds the reward item to the owned item list under that ID.
		if (m_LastCareerResult.uiItemID > 0)
		{
			GS_ST.EfNormalItemInfo ItemInfo = new GS_ST.EfNormalItemInfo();
			ItemInfo.uiItemID = m_LastCareerResult.uiItemID;
			ItemInfo.uiItemIndex = m_LastCareerResult.uiItemIndex;
			ItemInfo.iEndDay = m_LastCareerResult.iEndDay;
			DataMng.GetMyHavingItemList().Add(ItemInfo.uiItemID, ItemInfo);
		}
	}
	
	/// <summary>
	/// The bands are 0–49, 50–199, 200–499, 500–799, 800–1199, 1200–1599 and 1600 or more; for
	/// example, 450 points falls in the 200–499 band and gives CareerRank_2. A negative total
	/// matches no band and falls through to CareerRank_0.
	/// </summary>
	public ECareerRank CalulateRank()
	{
		int iMedalPoint = GetAllMedalPoint();
		if ( iMedalPoint >= 0 && iMedalPoint < 50 )
		{
			//랭크 0
			return ECareerRank.CareerRank_0;
		}
		if ( iMedalPoint >= 50 && iMedalPoint < 200 )
		{
			//랭크 1
			return ECareerRank.CareerRank_1;
		}
		if ( iMedalPoint >= 200 && iMedalPoint < 500 )
		{
			//랭크 2
			return ECareerRank.CareerRank_2;
		}
		if ( iMedalPoint >= 500 && iMedalPoint < 800 )
		{
			//랭크 3
			return ECareerRank.CareerRank_3;
		}
		if ( iMedalPoint >= 800 && iMedalPoint < 1200 )
		{
			//랭크 4
			return ECareerRank.CareerRank_4;
		}
		if ( iMedalPoint >= 1200 && iMedalPoint < 1600 )
		{
			//랭크 5
			return ECareerRank.CareerRank_5;
		}
		if ( iMedalPoint >= 1600 )
		{
			//랭크 6
			return ECareerRank.CareerRank_6;
		}
		
		return ECareerRank.CareerRank_0; 
	}
}
