/*
 * Shows a closable window listing the tracks returned for license EF5. When a track is clicked, it
 * asks the ready scene's room member manager to change to that track and hides the window.
 * SetDrawSelectTrackMenu toggles visibility and refetches the list whenever the window is shown.
 */
using UnityEngine;

public class SelectTrackGUI : MonoBehaviour {
	private int						m_iWindowID;
	private bool					m_bDraw = false;

	public Rect						m_retMainGroup;
	public Rect						m_retQuitButton;
	
	private TrackInfo[]				m_list = null;
	public Vector2					m_vec2View = new Vector2();
	public Rect						m_retScroll = new Rect(0, 30, 390, 210);
	public Rect						m_retScrollView = new Rect(0,0,300,400);

	//==============================================================
	// <T>트랙선택 GUI 생성자</T>
	// @param 없음
	// @return void
	//==============================================================
	public SelectTrackGUI() {
		
	}
	
	//==============================================================
	// <T>트랙선택 GUI 활성여부 설정: true/false = ON/OFF</T>
	// @param bDraw 화면에 나타내는지 여부
	// @return void
	//==============================================================
	public void SetDrawSelectTrackMenu(bool bDraw) {
		if (bDraw) {
			m_list = DataMng.GetTrackList().GetTrackInfoListByLicense(_LICENSE_.LICENSE_EF5);
		}
		m_bDraw = bDraw;
	}
	
	//==============================================================
	// <T>트랙선택 GUI 초기화 진행</T>
	// @param 없음
	// @return void
	//==============================================================
	void Start() {
		m_retMainGroup = new Rect(30f, 30f, 400f, 250f);
		m_retQuitButton = new Rect(370f, 4f, 25f, 25f);

		// The list is fetched at start only when the network is connected; otherwise it stays null
		// until the menu is shown.
		if (NetMng.IsConnected()) {
			m_list = DataMng.GetTrackList().GetTrackInfoListByLicense(_LICENSE_.LICENSE_EF5);
		}

		// The instance ID gives each component's window a distinct ID.
		m_iWindowID = GetInstanceID();
	}
	
	void OnGUI() {
		if (m_bDraw) {
			GUI.Box(m_retMainGroup, string.Empty);
			GUI.Box(m_retMainGroup, string.Empty);
			GUI.Box(m_retMainGroup, string.Empty);

			GUI.Window(m_iWindowID, m_retMainGroup, DrawTrackSelect, " - Select Track - ");
		}
	}
	
	private void DrawTrackSelect(int windowID) {
		if (GUI.Button(m_retQuitButton, "X")) {
			SetDrawSelectTrackMenu(false);
		}
		
		if (m_list != null) {
			// Buttons are spaced 30 pixels apart, but the scrollable area is fixed by
			// m_retScrollView at 400 pixels high rather than sized to the list.
			m_vec2View = GUI.BeginScrollView(m_retScroll, m_vec2View, m_retScrollView);
			for (int i = 0; i < m_list.Length; i++) {
				if (GUI.Button(new Rect(30, 0 + (i * 30), 340, 28), m_list[i].TrackName)) {
					SceneReady pScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
					// This sends the track's Index field, not its position in the list.
					pScene.GetRoomMemberMng().AskForTrackChange((int)m_list[i].Index);
					SetDrawSelectTrackMenu(false);
				}
			}
			GUI.EndScrollView();
		}
		if (GUI.Button(new Rect(0, 0, 400, 250), string.Empty, new GUIStyle())) {
			
		}
	}
}
