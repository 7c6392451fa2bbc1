/*
 * Draws a five-slot rotating wheel menu with Unity's immediate-mode GUI and reports which item the
 * player clicks. After the parent starts the GUIResourcesLoad coroutine and Init supplies the
 * items, Update advances a 60-degree turn started by the arrow buttons, a vertical swipe on mobile
 * or MoveToIndex. At the end of a turn, EndMoveMenu snaps the slots, recycles the slot pushed past
 * the edge and records the item now at angle 0. DrawGUI is called from OnGUI; it draws the wheel
 * and returns the clicked item's name or an empty string. Slot angles, indices and rectangles live
 * in m_MenuList and are shared by all these steps.
 */
using UnityEngine;
using System.Collections;

public class RotationMenuGUI {
	/// <summary>
	/// One entry supplied by the caller. Icon_h is drawn for the resting centre item when it or the
	/// whole menu is active; Icon_n is drawn otherwise and for every off-centre or moving slot.
	/// </summary>
	public struct		MenuItem {
		public string		Name;
		public bool			Active;
		public Texture2D	Icon_n;
		public Texture2D	Icon_h;
	};

	private bool		m_bActive;
	private bool		m_bMenuActive;
	private Rect		m_retRotationMenuGroup;
	private Rect		m_retRotationMenuBase;
	private Rect		m_retSelectMenuName;

	private Texture2D	m_texMainBase;
	private MenuItem[]	m_MenuItem;
	private MenuList[]	m_MenuList;
	private GUIStyle	m_StyleMenuName;
	private GUIStyle	m_StyleMenuButton;

	/// <summary>
	/// Slot positions come from rotating m_vec2BasePos about m_vec2CenterPos, so angle 0 puts a
	/// slot 185 pixels left of the centre, at (327, 320).
	/// </summary>
	private Vector2		m_vec2BasePos = new Vector2(327f, 320f);
	private Vector2		m_vec2CenterPos = new Vector2(512f, 320f);
	/// <summary>
	/// Each turn moves every slot by m_fMoveAngle degrees, and slots pushed beyond plus or minus
	/// m_fMoveMaxAngle wrap to the other end, so the five slots rest at -120, -60, 0, 60 and 120.
	/// </summary>
	private float		m_fMoveAngle = 60f;
	private float		m_fMoveMaxAngle = 120f;
	/// <summary>
	/// Length of one turn in seconds; Update divides elapsed time by it to get the animation
	/// fraction.
	/// </summary>
	private float		m_fMoveSpeed = 0.1f;
	private bool		m_bUP = false;
	private bool		m_bMoveToIndex = false;
	private bool		m_bMoveMenu = false;
	private bool		m_bMouseDown = false;
	private float		m_fMoveTime = 0f;
	private int			m_iMoveToIndex = 0;
	/// <summary>
	/// Item index resting at angle 0, which MoveToIndex compares against.
	/// </summary>
	private int			m_iCurIndex;

	private float		m_fSliderStartPos = 0f;
	public Rect			m_retUPArrowButton;
	public Rect			m_retDownArrowButton;
	/// <summary>
	/// Offsets from the group origin for the arrow buttons. vec2down is negated because the down
	/// arrow is drawn under a 180-degree rotation in DrawGUI.
	/// </summary>
	public Vector2		vec2up = new Vector2(293f, 210f);
	public Vector2		vec2down = new Vector2(-357f, -430f);
	private GUIStyle	m_StyleRotationButton;
	private MonoBehaviour	m_pParent;
	private bool		m_bLoadDone;

	//===========================================================
	// <T>Rotation Menu GUI 생성자.</T>
	// @param parent 부모 MonoBehaviour
	// @return void
	//===========================================================
	public RotationMenuGUI(MonoBehaviour parent) {
		m_pParent = parent;
	}
	
	//===========================================================
	// <T>Rotation Menu GUI 소멸자.</T>
	// @param 없음
	// @return void
	//===========================================================
	public void OnDestroy() {
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
	}

	//===========================================================
	// <T>게임리소스 데이터를 로드한다.</T>
	// @param 없음
	// @return void
	//===========================================================
	public IEnumerator GUIResourcesLoad() {
		// This class is not a MonoBehaviour, so it waits on the parent's coroutine until the
		// bundle is loaded.
		yield return m_pParent.StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		m_texMainBase = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/interfacebase") as Texture2D;

		// These defaults overwrite earlier values, so SetPosition must be called after this
		// coroutine. The name label placed by Init is also reset here to the top-left, so Init
		// should follow the load.
		m_retRotationMenuGroup = new Rect(0f, 0f, 512f, 640f);
		m_retRotationMenuBase = new Rect(128f, -64f, 384f, 768f);
		m_retSelectMenuName = new Rect(0f, 0f, 256f, 64f);

		m_StyleMenuName = new GUIStyle();
		m_StyleMenuName.font = MngGUI.GetFont(40);
		m_StyleMenuName.normal.textColor = new Color(1f, 0.6823f, 0f);
		m_StyleMenuName.active.textColor = new Color(1f, 0.6823f, 0f);
		m_StyleMenuName.alignment = TextAnchor.MiddleRight;

		m_StyleMenuButton = new GUIStyle();
		m_StyleMenuButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menubase_n") as Texture2D;
		m_StyleMenuButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "MenuIcon/menubase_c") as Texture2D;

		m_retUPArrowButton = new Rect(0f, 0f, 64f, 32f);
		m_retDownArrowButton = new Rect(0f, 32f, 64f, 32f);
		m_StyleRotationButton = new GUIStyle();
		m_StyleRotationButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/menuarrow_n") as Texture2D;
		m_StyleRotationButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/menuarrow_c") as Texture2D;

		// DrawGUI draws nothing until this is set.
		m_bLoadDone	= true;
	}

	public void SetPosition(Rect ret) {
		m_retRotationMenuGroup = ret;
	}

	public void SetMenuItemActive(bool bActive) {
		m_bMenuActive = bActive;
	}

	/// <summary>
	/// A null array is ignored and leaves the menu inactive; the array reference itself is kept.
	/// </summary>
	public void Init(ref MenuItem[] item) {
		if (item != null) {
			m_MenuItem = item;
			InitMenuList();
			m_bActive = true;
		}
	}

	/// <summary>
	/// Call once per frame. For example, after 0.05 s of a 0.1 s turn fPer is 0.5 and the slots sit
	/// 30 degrees along; at 1 or more the turn ends and EndMoveMenu snaps them into place.
	/// </summary>
	public void Update() {
		if (m_bActive && m_bMoveMenu) {
			m_fMoveTime += Time.deltaTime;
			float fPer = m_fMoveTime / m_fMoveSpeed;

			if (fPer >= 1f) {
				m_fMoveTime = 0f;
				m_bMoveMenu = false;
				EndMoveMenu();
			}
			else {
				UpdateMoveMenu(fPer);
			}
		}
	}

	/// <summary>
	/// Must run inside OnGUI. Returns the centred item's name if its button was clicked during this
	/// event, otherwise an empty string, including before loading is done.
	/// </summary>
	public string DrawGUI() {
		if (!m_bLoadDone) {
			return string.Empty;
		}

		string strSelectedName = string.Empty;

		if (m_bActive) {
			// The background is placed by adding the base offset to the group position by hand,
			// because it is drawn outside the group below.
			GUI.DrawTexture(new Rect(m_retRotationMenuGroup.x + m_retRotationMenuBase.x, m_retRotationMenuGroup.y + m_retRotationMenuBase.y, m_retRotationMenuBase.width, m_retRotationMenuBase.height), m_texMainBase);

			if (MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE) {
				CheckSlide();
			}
			else if (MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_NORMAL) {
				
								m_retUPArrowButton = new Rect(m_retRotationMenuGroup.x + vec2up.x, m_retRotationMenuGroup.y + vec2up.y, 64f, 32f);
								// Rotating 180 degrees about the origin maps (x, y) to (-x, -y),
								// so this rectangle is given negated. With vec2down (-357, -430)
								// it covers x from group.x+293 to group.x+357 and y from
								// group.y+398 to group.y+430, which puts it under the up arrow,
								// and it shows the same texture flipped.
								m_retDownArrowButton = new Rect(-m_retRotationMenuGroup.x + vec2down.x, -m_retRotationMenuGroup.y + vec2down.y, 64f, 32f);

				// The up arrow turns with bUP false, which brings the previous item to the centre.
				if (GUI.Button(m_retUPArrowButton, string.Empty, m_StyleRotationButton)) {
					StartMoveMenu(false);
				}

				GUIUtility.RotateAroundPivot(180f, new Vector2(0f, 0f));
				if (GUI.Button(m_retDownArrowButton, string.Empty, m_StyleRotationButton)) {
					StartMoveMenu(true);
				}
				// This undoes the rotation; otherwise every later control in this OnGUI call would
				// be drawn rotated.
				GUIUtility.RotateAroundPivot(-180f, new Vector2(0f, 0f));
			}

			// Slot rectangles are relative to this group, so the wheel follows SetPosition.
			GUI.BeginGroup(m_retRotationMenuGroup);
			for (int i = 0; i < m_MenuList.Length; i++) {
				if (m_MenuList[i].Index == -1) {
					continue;
				}

				// Only the resting slot at angle 0 is clickable. Angles are sums of multiples of
				// 60 and are exact in float, so the equality test holds.
				if (!m_bMoveMenu && m_MenuList[i].StartAngle == 0f) {
					// The 196-pixel button is centred on the 96-pixel icon, with 50 extra pixels
					// on each side.
					if (GUI.Button(new Rect(m_MenuList[i].rect.x - 50f, m_MenuList[i].rect.y - 50f, 196f, 196f), string.Empty, m_StyleMenuButton)) {
						SoundGUI.PlayEffect("ButtonClick");
						strSelectedName = m_MenuItem[m_MenuList[i].Index].Name;
					}if (m_bMenuActive) {
						GUI.DrawTexture(m_MenuList[i].rect, m_MenuItem[m_MenuList[i].Index].Icon_h);
					}
					else if (m_MenuItem[m_MenuList[i].Index].Active) {
						GUI.DrawTexture(m_MenuList[i].rect, m_MenuItem[m_MenuList[i].Index].Icon_h);
					}
					else {
						GUI.DrawTexture(m_MenuList[i].rect, m_MenuItem[m_MenuList[i].Index].Icon_n);
					}
					GUI.Label(m_retSelectMenuName, m_MenuItem[m_MenuList[i].Index].Name, m_StyleMenuName);
				}
				else {
					GUI.DrawTexture(m_MenuList[i].rect, m_MenuItem[m_MenuList[i].Index].Icon_n);
				}
			}
			GUI.EndGroup();
		}
		return strSelectedName;
	}

	/// <summary>
	/// Ignored while a turn runs, so repeated clicks or swipes do not stack. bUP true lowers every
	/// angle by 60, which moves the slots up on screen and brings the next item to the centre.
	/// </summary>
	private void StartMoveMenu(bool bUP) {
		if (!m_bMoveMenu) {
			m_bUP = bUP;
			m_bMoveMenu = true;
			
			for (int i = 0; i < m_MenuList.Length; i++) {
				if (m_bUP) {
					m_MenuList[i].EndAngle = m_MenuList[i].StartAngle - m_fMoveAngle;
				}
				else {
					m_MenuList[i].EndAngle = m_MenuList[i].StartAngle + m_fMoveAngle;
				}
			}
		}
	}

	/// <summary>
	/// Interpolates from StartAngle without reading EndAngle. The animation matches the end state
	/// only because both add or subtract the same m_fMoveAngle.
	/// </summary>
	private void UpdateMoveMenu(float fPer) {
		for (int i = 0; i < m_MenuList.Length; i++) {
			Vector2 vec = new Vector2();
			if (m_bUP) {
				vec = GUIRotate(m_vec2BasePos, m_vec2CenterPos, m_MenuList[i].StartAngle - (m_fMoveAngle * fPer));
			}
			else {
				vec = GUIRotate(m_vec2BasePos, m_vec2CenterPos, m_MenuList[i].StartAngle + (m_fMoveAngle * fPer));
			}
			m_MenuList[i].rect = new Rect(vec.x - 48f, vec.y - 48f, 96f, 96f);
		}
	}

	/// <summary>
	/// A slot pushed to ±180 moves to the other end and takes the item next to its new neighbour.
	/// Example with 7 items after an upward turn from the start: slot 0 leaves the top for 120, and
	/// slot 4, now at 60, holds item 4, so slot 0 gets item 5. Item 6 would wrap to 0.
	/// </summary>
	private void EndMoveMenu() {
		for (int i = 0; i < m_MenuList.Length; i++) {
			if (Mathf.Abs(m_MenuList[i].EndAngle) > m_fMoveMaxAngle) {
				int iMovePos = 0;
				if (m_bUP) {
					m_MenuList[i].EndAngle = m_fMoveMaxAngle;

					// The array is cyclic, so slot i-1 (or the last slot when i is 0) now sits
					// directly above the wrapped slot's new place.
					if (i == 0) {
						iMovePos = m_MenuList[m_MenuList.Length - 1].Index;
					}
					else {
						iMovePos = m_MenuList[i - 1].Index;
					}

					if (iMovePos == m_MenuItem.Length - 1) {
						m_MenuList[i].Index = 0;
					}
					else {
						m_MenuList[i].Index = iMovePos + 1;
					}
				}
				else {
					m_MenuList[i].EndAngle = -m_fMoveMaxAngle;
					
					if (i == m_MenuList.Length - 1) {
						iMovePos = m_MenuList[0].Index;
					}
					else {
						iMovePos = m_MenuList[i + 1].Index;
					}

					if (iMovePos == 0) {
						m_MenuList[i].Index = m_MenuItem.Length - 1;
					}
					else {
						m_MenuList[i].Index = iMovePos - 1;
					}
				}
			}
			
			// StartAngle becomes the resting angle for the next turn, which is why EndAngle must
			// be final before this line.
			m_MenuList[i].StartAngle = m_MenuList[i].EndAngle;
			Vector2 vec = GUIRotate(m_vec2BasePos, m_vec2CenterPos, m_MenuList[i].EndAngle);
			m_MenuList[i].rect = new Rect(vec.x - 48f, vec.y - 48f, 96f, 96f);

			// The slot now at 0 becomes current, and the name label goes 25 pixels left of its
			// icon and 15 pixels down.
			if (m_MenuList[i].StartAngle == 0f) {
				m_iCurIndex = m_MenuList[i].Index;
				m_retSelectMenuName = new Rect(m_MenuList[i].rect.x - (m_retSelectMenuName.width + 25f), m_MenuList[i].rect.y + 15f, m_retSelectMenuName.width, m_retSelectMenuName.height);
			}
		}

		// While MoveToIndex is chaining turns, each finished turn starts the next one and no
		// select sound plays.
		if (m_bMoveToIndex) {
			MoveToIndex(m_iMoveToIndex);
		}
		else {
			SoundGUI.PlayEffect("ButtonSelect");
		}
	}

	/// <summary>
	/// Turns one step at a time, down when the target index is smaller and up when it is larger,
	/// stepping through every index in between rather than wrapping. For example, going from 2 to 5
	/// takes three upward turns. Out-of-range indices are ignored. If a turn is already running,
	/// StartMoveMenu does nothing, but the flag makes EndMoveMenu call back here when that turn
	/// ends.
	/// </summary>
	public void MoveToIndex(int Index) {
		if (Index >= 0 && Index < m_MenuItem.Length) {
			m_bMoveToIndex = true;
			m_iMoveToIndex = Index;

			if (m_iCurIndex == m_iMoveToIndex) {
				m_bMoveToIndex = false;
			}
			else if (m_iCurIndex - m_iMoveToIndex > 0) {
				StartMoveMenu(false);
			}
			else if (m_iCurIndex - m_iMoveToIndex < 0) {
				StartMoveMenu(true);
			}
		}
	}

	/// <summary>
	/// Per-slot state: the item shown, the resting angle, the target angle of the current turn, and
	/// the rectangle inside the group.
	/// </summary>
	private struct		MenuList {
		public int		Index;
		public float	StartAngle;
		public float	EndAngle;
		public Rect		rect;
	};
	
	/// <summary>
	/// Item indices wrap when there are fewer than five items. With three items the slots hold 0,
	/// 1, 2, 0, 1, and item 2 starts centred.
	/// </summary>
	private void InitMenuList() {
		int iCurIndex = 0;
		m_MenuList = new MenuList[5];
		for (int i = 0; i < m_MenuList.Length; i++) {
			if (iCurIndex >= m_MenuItem.Length) {
				iCurIndex = 0;
			}
			m_MenuList[i].Index = iCurIndex;
			iCurIndex++;

			m_MenuList[i].StartAngle = -m_fMoveMaxAngle + (i * m_fMoveAngle);
			m_MenuList[i].EndAngle = m_MenuList[i].StartAngle;

			Vector2 vec = GUIRotate(m_vec2BasePos, m_vec2CenterPos, m_MenuList[i].StartAngle);
			m_MenuList[i].rect = new Rect(vec.x - 48f, vec.y - 48f, 96f, 96f);

			if (m_MenuList[i].StartAngle == 0f) {
				m_iCurIndex = m_MenuList[i].Index;
				m_retSelectMenuName = new Rect(m_MenuList[i].rect.x - (m_retSelectMenuName.width + 25f), m_MenuList[i].rect.y + 15f, m_retSelectMenuName.width, m_retSelectMenuName.height);
			}
		}
	}

	/// <summary>
	/// With y pointing down, positive angles move the point downward. At 60 degrees, (327, 320)
	/// becomes about (419.5, 480.2); at -60 it becomes about (419.5, 159.8).
	/// </summary>
	private Vector2 GUIRotate(Vector2 Pos, Vector2 CenterPos, float angle) {
		Vector2 result = new Vector2();
		float fRad = angle * Mathf.Deg2Rad;

		result = new Vector2((Pos.x - CenterPos.x) * Mathf.Cos(fRad) + (Pos.y - CenterPos.y) * Mathf.Sin(fRad) + CenterPos.x,
		                     (Pos.x - CenterPos.x) * -Mathf.Sin(fRad) + (Pos.y - CenterPos.y) * Mathf.Cos(fRad) + CenterPos.y);
		return result;
	}

	/// <summary>
	/// A press starts tracking. Once the pointer has moved more than 50 pixels vertically, a single
	/// turn starts and tracking stops; a release or leaving the group cancels. Dragging down uses
	/// bUP false and dragging up uses bUP true, so the items follow the finger.
	/// </summary>
	private void CheckSlide() {
		if (Event.current.type == EventType.mouseDown) {
			m_fSliderStartPos = Event.current.mousePosition.y;
			m_bMouseDown = true;
		}
		else if (m_bMouseDown) {
			if (Event.current.type == EventType.mouseUp) {
				m_fSliderStartPos = 0f;
				m_bMouseDown = false;
			}
			else if (!m_retRotationMenuGroup.Contains(Event.current.mousePosition)) {
				m_fSliderStartPos = 0f;
				m_bMouseDown = false;
			}
			else if (Event.current.mousePosition.y - m_fSliderStartPos > 50f) {
				m_fSliderStartPos = 0f;
				m_bMouseDown = false;
				StartMoveMenu(false);
			}
			else if (Event.current.mousePosition.y - m_fSliderStartPos < -50f) {
				m_fSliderStartPos = 0f;
				m_bMouseDown = false;
				StartMoveMenu(true);
			}
		}
	}
}
