/*
 * Shows a car's driving stats as a panel of five horizontal bars with numeric labels, plus a
 * car-name image, drawn with Unity's immediate-mode GUI. Constructing it lays out every rectangle.
 * The owning MonoBehaviour must then run GUIResourcesLoad as a coroutine and turn drawing on with
 * SetDrawCarAblility before DrawGUI, called from its OnGUI, paints anything. SetCarID first clears
 * all values, then turns the car's base stats, tech-tree progress and fitted tuning-part bonuses
 * into bar widths and point totals that DrawCarAblility reads on every GUI pass. SetCarIndex fills
 * only the name and the base stats.
 */
using UnityEngine;
using System.Collections;

public class CarAblilityGUI
{
	/// <summary>
	/// Toggled by SetDrawCarAblility; DrawGUI paints nothing while this is false.
	/// </summary>
	private bool m_bDraw = false;
	/// <summary>
	/// Set at the end of GUIResourcesLoad, once every texture and the text style exist; DrawGUI
	/// waits for it.
	/// </summary>
	private bool m_bLoadDone = false;

	/// <summary>
	/// Stat value that fills a bar completely. Base stats are clamped to 0..m_iMaxAblility, but the
	/// scaling uses a fixed 0.01, so bar widths match this limit only while it stays 100.
	/// </summary>
	private int m_iMaxAblility = 100;	// 그림 비율로 표시됨
	
	/// <summary>
	/// Pixel width of a full bar and of the bar textures; a stat of 100 draws all 256 px.
	/// </summary>
	private int m_iBarMaxSize = 256;
	
	// 그림 좌표
	public Rect m_retMainGroup;
	public Rect m_retCarAblilityBase;
	public Rect m_retCarNameBase;
	public Rect m_retCarName;
	public Rect m_retBaseBar;
	/// <summary>
	/// Base-stat bars, positioned relative to m_retMainGroup. Their width starts at 0 and is set by
	/// the SetNormal* methods to the filled length.
	/// </summary>
	public Rect m_retNormalSpeed;
	public Rect m_retNormalAccel;
	public Rect m_retNormalBoost;
	public Rect m_retNormalControl;
	public Rect m_retNormalTech;
	/// <summary>
	/// Base-plus-tuning bars at the same positions. Their width is the base width plus the bonus,
	/// so when drawn beneath the base bar they show only the extra part.
	/// </summary>
	public Rect m_retPlusSpeed;
	public Rect m_retPlusAccel;
	public Rect m_retPlusBoost;
	public Rect m_retPlusControl;
	public Rect m_retPlusTech;
	/// <summary>
	/// Label rects for the totals held in m_iSpeedPoint and the other point fields.
	/// </summary>
	public Rect m_retSpeedNum;
	public Rect m_retAccelNum;
	public Rect m_retBoostNum;
	public Rect m_retControlNum;
	public Rect m_retTechNum;
	
	
	private Texture2D m_texCarAblilityBase;
	private Texture2D m_texNormalbar;
	private Texture2D m_texTechbar;

	private Texture2D m_texCarNameBase;
	/// <summary>
	/// Every asset in the car-name bundle. SetCarName picks one by name and stores its position in
	/// m_iCarNameIndex, where -1 means no image.
	/// </summary>
	private Object[] m_texCarName;
	private int m_iCarNameIndex = -1;
	
	private GUIStyle	m_GUIStyleNormalText;

	/// <summary>
	/// Numbers shown beside the bars: the clamped base value plus any tuning bonus, so they can
	/// exceed m_iMaxAblility.
	/// </summary>
	private int m_iSpeedPoint = 0;
	private int m_iAccelPoint = 0;
	private int m_iBoostPoint = 0;
	private int m_iControlPoint = 0;
	private int m_iTechPoint = 0;
	
	/// <summary>
	/// Last ID accepted by SetCarID, with 0 meaning none; SetRefresh reloads it.
	/// </summary>
	private uint m_uiSelectedCarID = 0;
	


	private MonoBehaviour m_pParent;
	public CarAblilityGUI(MonoBehaviour parent)
	{
		m_pParent = parent;
		Start();
	}

	/// <summary>
	/// Unloads both bundles that GUIResourcesLoad loaded. The owner has to call this, because this
	/// class is not a component.
	/// </summary>
	public void OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/CarName.unity3d");
	}
	
	public IEnumerator GUIResourcesLoad()
	{
		// Bundle loads run as coroutines on the parent, because this class cannot start coroutines
		// itself. Assets are read only after both loads finish.
		yield return m_pParent.StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return m_pParent.StartCoroutine(AssetBundleMng.LoadBundle("GUI/CarName.unity3d"));

		m_texCarAblilityBase = AssetBundleMng.LoadAsset("GUI/Common", "CarAblility/carablilitybase") as Texture2D;
		m_texNormalbar 		= AssetBundleMng.LoadAsset("GUI/Common", "CarAblility/carablility_normalbar") as Texture2D;
		m_texTechbar 		= AssetBundleMng.LoadAsset("GUI/Common", "CarAblility/carablility_techbar") as Texture2D;
		m_texCarNameBase	= AssetBundleMng.LoadAsset("GUI/Common", "CarAblility/carnamebase") as Texture2D;
		m_texCarName		= AssetBundleMng.LoadAllAsset("GUI/CarName");

		m_GUIStyleNormalText = new GUIStyle();		
		m_GUIStyleNormalText.normal.textColor = Color.white;
		m_GUIStyleNormalText.alignment = TextAnchor.MiddleLeft;
		
		m_bLoadDone = true;
	}


	
	void Start ()
	{
		// 주행능력 출력 위치
		m_retMainGroup			= new Rect(0.0f,   0.0f, 568.0f, 128.0f);
		m_retCarAblilityBase	= new Rect(128.0f, 0.0f, 512.0f, 128.0f);
		m_retCarNameBase		= new Rect(  0.0f, 0.0f, 128.0f,  64.0f);
		m_retCarName			= new Rect( -5.0f, 8.0f, 128.0f,  32.0f);
		m_retBaseBar			= new Rect(  0.0f, 0.0f, 256.0f,   8.0f);
		
		// 주행 능력치 표시 (그림 비율)
		m_retNormalSpeed			= new Rect(257.0f,  7.0f, 0.0f, 8.0f);
		m_retNormalAccel			= new Rect(257.0f, 32.0f, 0.0f, 8.0f);
		m_retNormalBoost			= new Rect(257.0f, 57.0f, 0.0f, 8.0f);
		m_retNormalControl			= new Rect(257.0f, 82.0f, 0.0f, 8.0f);
		m_retNormalTech				= new Rect(257.0f,107.0f, 0.0f, 8.0f);
		m_retPlusSpeed				= new Rect(257.0f,  7.0f, 0.0f, 8.0f);
		m_retPlusAccel				= new Rect(257.0f, 32.0f, 0.0f, 8.0f);
		m_retPlusBoost				= new Rect(257.0f, 57.0f, 0.0f, 8.0f);
		m_retPlusControl			= new Rect(257.0f, 82.0f, 0.0f, 8.0f);
		m_retPlusTech				= new Rect(257.0f,107.0f, 0.0f, 8.0f);
		
		m_retSpeedNum			= new Rect(520.0f,  0.0f, 32.0f, 28.0f);
		m_retAccelNum			= new Rect(520.0f, 25.0f, 32.0f, 28.0f);
		m_retBoostNum			= new Rect(520.0f, 50.0f, 32.0f, 28.0f);
		m_retControlNum			= new Rect(520.0f, 75.0f, 32.0f, 28.0f);
		m_retTechNum			= new Rect(520.0f,100.0f, 32.0f, 28.0f);
	}

	// GUI 표시
	public void DrawGUI()
	{
		// Both flags must be set: resources loaded and display enabled.
		if (m_bLoadDone == false)
			return;

		if (m_bDraw == false)
		{
			return;
		}

		DrawCarAblility();
	}


	/// <summary>
	/// Draws inside m_retMainGroup, so every rect below is relative to the position given by
	/// SetDrawPos. Each stat bar is the full 256x8 texture drawn inside a group as wide as the
	/// stat's bar width. The group clips the texture, so only that many pixels show.
	/// </summary>
	private void DrawCarAblility()
	{
		GUI.BeginGroup(m_retMainGroup);
		
		GUI.DrawTexture(m_retCarAblilityBase, m_texCarAblilityBase);
		GUI.DrawTexture(m_retCarNameBase, m_texCarNameBase);
		// Skipped when the name bundle held nothing or SetCarName found no match.
		if(m_texCarName != null && m_iCarNameIndex != -1)
		{
			GUI.DrawTexture(m_retCarName, m_texCarName[m_iCarNameIndex] as Texture2D);
		}
		
		// The tuning bar is drawn first and the base bar over it, so the tuning texture shows only
		// past the end of the base bar. For example, base speed 40 gives width 102.4, and +10 from
		// parts gives a plus width of 128, leaving a 25.6 px tail.
		GUI.BeginGroup(m_retPlusSpeed);
		GUI.DrawTexture(m_retBaseBar, m_texTechbar);
		GUI.EndGroup();
		GUI.BeginGroup(m_retNormalSpeed); 
		GUI.DrawTexture(m_retBaseBar, m_texNormalbar);
		GUI.EndGroup();
		GUI.Label(m_retSpeedNum, m_iSpeedPoint.ToString(), m_GUIStyleNormalText);
		
		
		GUI.BeginGroup(m_retPlusAccel);
		GUI.DrawTexture(m_retBaseBar, m_texTechbar);
		GUI.EndGroup();
		GUI.BeginGroup(m_retNormalAccel); 
		GUI.DrawTexture(m_retBaseBar, m_texNormalbar);
		GUI.EndGroup();
		GUI.Label(m_retAccelNum, m_iAccelPoint.ToString(), m_GUIStyleNormalText);
		
		GUI.BeginGroup(m_retPlusBoost);
		GUI.DrawTexture(m_retBaseBar, m_texTechbar);
		GUI.EndGroup();
		GUI.BeginGroup(m_retNormalBoost); 
		GUI.DrawTexture(m_retBaseBar, m_texNormalbar);
		GUI.EndGroup();
		GUI.Label(m_retBoostNum, m_iBoostPoint.ToString(), m_GUIStyleNormalText);
		
		GUI.BeginGroup(m_retPlusControl);
		GUI.DrawTexture(m_retBaseBar, m_texTechbar);
		GUI.EndGroup();
		GUI.BeginGroup(m_retNormalControl); 
		GUI.DrawTexture(m_retBaseBar, m_texNormalbar);
		GUI.EndGroup();
		GUI.Label(m_retControlNum, m_iControlPoint.ToString(), m_GUIStyleNormalText);
		
		GUI.BeginGroup(m_retPlusTech);
		GUI.DrawTexture(m_retBaseBar, m_texTechbar);
		GUI.EndGroup();
		GUI.BeginGroup(m_retNormalTech); 
		GUI.DrawTexture(m_retBaseBar, m_texNormalbar);
		GUI.EndGroup();
		GUI.Label(m_retTechNum, m_iTechPoint.ToString(), m_GUIStyleNormalText);
		
		GUI.EndGroup();
	}

	// 능력치 창 출력 위치
	public void SetDrawPos(Vector2 Pos)
	{
		// Moves only the panel's top-left corner; its 568x128 size stays the same.
		m_retMainGroup.x = Pos.x;
		m_retMainGroup.y = Pos.y;
	}

	// 차량 능력치 표시
	public void SetDrawCarAblility(bool bDraw)
	{
		m_bDraw = bDraw;
	}

	// 능력치 갱신
	public void SetRefresh()
	{
		// Reloads the remembered car so changed parts or skills show. Does nothing until SetCarID
		// has accepted a car.
		if(m_uiSelectedCarID != 0)
			SetCarID(m_uiSelectedCarID);
	}
	
	// 차량 능력치 설정
	public void SetCarID(uint uiCarID)
	{
		// 이전 능력치 정보 삭제
		ClearAblility();

		// Clearing comes first, so an ID of 0, a missing connection or missing item data all leave
		// an empty panel rather than the previous car's values.
		if (uiCarID <= 0)
			return;
		
		if (NetMng.IsConnected())
		{
			// The ID is remembered only while connected, so SetRefresh never sees IDs rejected
			// here.
			m_uiSelectedCarID = uiCarID;
			ItemMng.ItemData pCarData;

			pCarData = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindCarIndex(uiCarID));
			if (pCarData != null)
			{
				// 차명 설정
				SetCarName(pCarData.Name);

				// 자동차의 기본 능력치 설정
				SetNormalSpeed(pCarData.UISpeed);
				SetNormalAccel(pCarData.UIAcceleration);
				SetNormalBoost(pCarData.UIBooster);
				SetNormalControl(pCarData.UIControl);
			
				// 튜닝 트리의 비율 설정 (기술점수)
				TechTree pTree;
				pTree = DataMng.GetTechTreeMng().GetTechTree(m_uiSelectedCarID);
				if (pTree != null)
				{
					int iAllSkillPoint;
					int iInvestedPoint;

					iAllSkillPoint = pTree.GetTotalSkillCount();

					iInvestedPoint = pTree.GetTotalSpentedPoint();

					// The tech bar is points spent divided by the tree's total skill count, as a
					// percentage truncated to int. For example, 3 of 12 gives 25, which is a 64 px
					// bar.
					int iNormalTechPoint = (int)((float)iInvestedPoint / (float)iAllSkillPoint * 100.0f);
					SetNormalTech(iNormalTechPoint);
				}

				// 파츠에서 오는 능력치 설정
				GS_ST.EfCarInfo efinfo = (GS_ST.EfCarInfo)DataMng.GetItemMng().GetMyHavingCarList().GetDataByIndex(uiCarID);

				int iPlusValue;
				int iPlusSpeed = 0;
				int iPlusAccel = 0;
				int iPlusBoost = 0;
				int iPlusControl = 0;
		
				// The five tuning slots of the owned car; an entry of 0 is an empty slot and is
				// skipped.
				uint[] attachitem = new uint[5];

				attachitem[0] = efinfo.uiTuneUp1;
				attachitem[1] = efinfo.uiTuneUp2;
				attachitem[2] = efinfo.uiTuneUp3;
				attachitem[3] = efinfo.uiTuneUp4;
				attachitem[4] = efinfo.uiTuneUp5;

				for(int i=0; i<attachitem.Length; i++)
				{
					if(attachitem[i] > 0)
					{
						ItemMng.ItemData item = null;
						string[] strValue;
		
						item = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindItemIndex(attachitem[i]));
						if(item != null)
						{
							// Only the first ability string is read, and the text after the first
							// '+' is the bonus, so "X+5" adds 5. Strings without '+' are ignored,
							// and int.Parse throws if that text is not an integer.
							strValue = item.VAbility[0].Split(new char[]{'+'});
							if(strValue.Length >= 2)
							{
								ItemMng.ATTACHEDPART eAttachedPart;
								eAttachedPart = DataMng.GetItemMng().GetAttachedPart(attachitem[i]);
				
								// Body adds to acceleration, engine to speed and booster to boost,
								// while brake and steering both add to control. Other part types
								// add nothing, and no part raises tech.
								switch(eAttachedPart)
								{
								case ItemMng.ATTACHEDPART.ATTACH_BODY:
									iPlusValue = int.Parse(strValue[1]);
									iPlusAccel += iPlusValue;
									break;
								case ItemMng.ATTACHEDPART.ATTACH_BRAKE:
									iPlusValue = int.Parse(strValue[1]);
									iPlusControl += iPlusValue;
									break;
								case ItemMng.ATTACHEDPART.ATTACH_BOOSTER:
									iPlusValue = int.Parse(strValue[1]);
									iPlusBoost += iPlusValue;
									break;
								case ItemMng.ATTACHEDPART.ATTACH_ENGINE:
									iPlusValue = int.Parse(strValue[1]);
									iPlusSpeed += iPlusValue;
									break;
								case ItemMng.ATTACHEDPART.ATTACH_STEERING:
									iPlusValue = int.Parse(strValue[1]);
									iPlusControl += iPlusValue;
									break;
								}
							}
						}
					}
				}

				// The plus setters must run after the base setters, because they add to the point
				// values and extend from the base bar widths set above.
				SetPlusSpeed(iPlusSpeed);
			    SetPlusAccel(iPlusAccel);
				SetPlusBoost(iPlusBoost);
				SetPlusControl(iPlusControl);
			}
		}
	}

	// 차량 능력치 설정
	public void SetCarIndex(ushort usIndex)
	{
		// 이전 능력치 정보 삭제
		ClearAblility();
		// Looks the car up directly by item-table index, not by ID, and fills only the name and
		// base stats. Tech and tuning stay at 0, and m_uiSelectedCarID is left unchanged.
		if (usIndex <= 0)
			return;
		
		if (NetMng.IsConnected())
		{
			ItemMng.ItemData pCarData;
			
			pCarData = DataMng.GetItemMng().GetItemData(usIndex);
			if (pCarData != null)
			{
				// 차명 설정
				SetCarName(pCarData.Name);
				
				// 자동차의 기본 능력치 설정
				SetNormalSpeed(pCarData.UISpeed);
				SetNormalAccel(pCarData.UIAcceleration);
				SetNormalBoost(pCarData.UIBooster);
				SetNormalControl(pCarData.UIControl);
			}
		}
	}
	
	// 능력치 정보 삭제
	private void ClearAblility()
	{
		// Base setters run before the plus setters, so each plus bar width drops to the zeroed
		// base width.
		SetCarName(string.Empty);
		
		// 기본 능력치 초기화
		SetNormalSpeed(0);
		SetNormalAccel(0);
		SetNormalBoost(0);
		SetNormalControl(0);
		
		// 튜닝 트리의 스킬 비율 초기화
		SetNormalTech(0);
		
		// 파트에서 오는 능력치 초기화
		SetPlusSpeed(0);
		SetPlusAccel(0);
		SetPlusBoost(0);
		SetPlusControl(0);
		SetPlusTech(0);

		SetPlusTech(0);
	}

	// 차명 설정
	private void SetCarName(string name)
	{
		// Name textures are matched on the part after '_' in the asset name: "a_B" matches car
		// name "B". Names with no '_' or with more than one never match. An empty name or no match
		// leaves the index at -1, which hides the image.
		int iTextureIndex = -1;
		string[] strValue;
		
		// GUI 리소스에서 해당 차량 이름에 해당하는 이미지를 가져온다
		if(m_texCarName != null && name != string.Empty)
		{
			for (int i = 0; i < m_texCarName.Length; i++)
			{
				strValue = m_texCarName[i].name.Split(new char[]{'_'});
				if(strValue.Length == 2)
				{
					if(strValue[1] == name)
					{
						iTextureIndex = i;
						break;
					}
				}
			}
		}
		m_iCarNameIndex = iTextureIndex;
	}


	//////////////////////////////////////////////////////////////
	// 주행 능력치 설정 함수 (100점 만점 비율로, 256단위의 이미지 사용)
	//////////////////////////////////////////////////////////////

	// 기본 능력치 설정
	private void SetNormalSpeed(int iData)
	{
		// Clamps to 0..m_iMaxAblility and scales to pixels: 40 gives 40*0.01*256 = 102.4 px, while
		// 150 gives the full 256 px and a shown value of 100.
		if (iData <= 0)
		{
			m_retNormalSpeed.width = 0;
			m_iSpeedPoint = 0;
			return;
		}
		
		if (iData >= m_iMaxAblility)
		{
			m_retNormalSpeed.width = m_iBarMaxSize; 
			m_iSpeedPoint = m_iMaxAblility;
			return;
		}
		
		m_iSpeedPoint = iData;
		m_retNormalSpeed.width = iData * 0.01f * m_iBarMaxSize;
	}

	private void SetNormalAccel(int iData)
	{
		if (iData <= 0)
		{
			m_retNormalAccel.width = 0;
			m_iAccelPoint = 0;
			return;
		}
		
		if (iData >= m_iMaxAblility)
		{
			m_retNormalAccel.width = m_iBarMaxSize; 
			m_iAccelPoint = m_iMaxAblility;
			return;
		}
		
		m_iAccelPoint = iData;
		m_retNormalAccel.width = iData * 0.01f * m_iBarMaxSize;
	}

	private void SetNormalBoost(int iData)
	{
		if (iData <= 0)
		{
			m_retNormalBoost.width = 0;
			m_iBoostPoint = 0;
			return;
		}
		
		if (iData >= m_iMaxAblility)
		{
			m_retNormalBoost.width = m_iBarMaxSize; 
			m_iBoostPoint = m_iMaxAblility;
			return;
		}
		
		m_iBoostPoint = iData;
		m_retNormalBoost.width = iData * 0.01f * m_iBarMaxSize;
	}

	private void SetNormalControl(int iData)
	{
		if (iData <= 0)
		{
			m_retNormalControl.width = 0;
			m_iControlPoint = 0;
			return;
		}
		
		if (iData >= m_iMaxAblility)
		{
			m_retNormalControl.width = m_iBarMaxSize; 
			m_iControlPoint = m_iMaxAblility;
			return;
		}
		
		m_iControlPoint = iData;
		m_retNormalControl.width = iData * 0.01f * m_iBarMaxSize;
	}

	// 부가 능력치 설정
	private void SetNormalTech(int iData)
	{
		// Receives the tech-tree percentage from SetCarID and clamps it like the base stats.
		if (iData <= 0)
		{
			m_retNormalTech.width = 0;
			m_iTechPoint = 0;
			return;
		}
		
		if (iData >= m_iMaxAblility)
		{
			m_retNormalTech.width = m_iBarMaxSize; 
			m_iTechPoint = m_iMaxAblility;
			return;
		}
		
		m_iTechPoint = iData;
		m_retNormalTech.width = iData * 0.01f * m_iBarMaxSize;
	}


	// 튜닝 능력치 설정
	private void SetPlusSpeed(int iData)
	{
		// A bonus of zero or less adds nothing, but the plus bar is still reset to the base width.
		// The bonus is not clamped: base 90 plus 20 shows 110 and makes a 281.6 px group, but the
		// 256 px texture caps what is visible.
		float fPlusWidth = 0.0f;

		
		if (iData > 0)
		{
			fPlusWidth = iData * 0.01f * m_iBarMaxSize;
			m_iSpeedPoint += iData;
		}
		
		
		m_retPlusSpeed.width = m_retNormalSpeed.width + fPlusWidth;
	}
	private void SetPlusAccel(int iData)
	{
		float fPlusWidth = 0.0f;
		
		if (iData > 0)
		{
			fPlusWidth = iData * 0.01f * m_iBarMaxSize;
			m_iAccelPoint += iData;
		}

		m_retPlusAccel.width = m_retNormalAccel.width + fPlusWidth;
	}
	private void SetPlusBoost(int iData)
	{
		float fPlusWidth = 0.0f;

		
		if (iData > 0)
		{
			fPlusWidth = iData * 0.01f * m_iBarMaxSize;
			m_iBoostPoint += iData;
		}

		m_retPlusBoost.width = m_retNormalBoost.width + fPlusWidth;
	}

	private void SetPlusControl(int iData)
	{
		float fPlusWidth = 0.0f;

		if (iData > 0)
		{
			fPlusWidth = iData * 0.01f * m_iBarMaxSize;
			m_iControlPoint += iData;
		}

		m_retPlusControl.width = m_retNormalControl.width + fPlusWidth;
	}

	// 기술점수 (튜닝 트리에서 스킬 투자)
	private void SetPlusTech(int iData)
	{
		// Only ClearAblility calls this, with 0, before SetNormalTech runs. The tech tuning bar
		// therefore stays at width 0, and only the base tech bar shows.
		float fPlusWidth = 0.0f;
		
		if (iData > 0)
		{
			fPlusWidth = iData * 0.01f * m_iBarMaxSize;
			m_iTechPoint += iData;
		}
		
		m_retPlusTech.width = m_retNormalTech.width + fPlusWidth;
	}
}
