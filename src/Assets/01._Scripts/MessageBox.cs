/*
 * Shows a modal popup: a transparent window covers the screen and a 512x256 box in it holds a
 * message and either one button or Yes/No buttons. Start loads the shared bundle and styles as a
 * coroutine and sets m_bLoadDone; until then OnGUI draws nothing. The creator must pass the ID
 * used both in MngGUI.MessageBoxList and in the GameObject name through SetInstanceID, along with
 * the type, text, callbacks and any timeout. A button press runs its callback, if set, and the
 * SetTime timeout runs none. Either way the ID is then removed from the list and the GameObject
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class MessageBox : MonoBehaviour
{
	/// <summary>
	/// Must match the ID stored in MngGUI.MessageBoxList and the suffix of the GameObject name
	/// "MessageBox&lt;id&gt;"; DeleteMessageBox uses it for both.
	/// </summary>
	private int m_ParentInstanceID;

	// Message Box
	private int m_CurHorizontalRes;
	private int m_CurVerticalRes;
	/// <summary>
	/// Raises the window above the others on the first drawn pass only.
	/// </summary>
	private bool m_bBringWindowToFront = true;
	
	// GUI
	public Rect m_retBoxWindow;
	public Rect m_retBoxGroup;
	public Rect m_retBoxBase;
	public Rect m_retOk;
	public Rect m_retCancel;
	public Rect m_retClick;
	public Rect m_retMessage;
	
	private Texture2D m_texBoxBase;
	
	public string m_strMessage;
	public string m_strTitle;
	private MESSAGEBOX_TYPE m_eBoxType;
	
	private string m_strMessageYes = "Yes";
	private string m_strMessageNo = "No";

	private MngGUI.dele m_delOK			= null;
	private MngGUI.dele m_delCANCEL 	= null;
	
	// GUIStyle
	private GUIStyle	m_StyleWindow;
	private GUIStyle	m_StyleButton;
	private GUIStyle	m_StyleEmpty;
	private GUIStyle	m_StyleNormalText;
	
	// Time
	private float		m_fLimitTime = 0.0f;
	private float		m_fTime		 = 0.0f;
	private bool		m_bTime		 = false;
	private bool		m_bLoadDone  = false;

	private void Awake()
	{
	}
	
	private void OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
	}
	
	
	private IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));

		
		m_StyleWindow = new GUIStyle();
		m_texBoxBase = AssetBundleMng.LoadAsset("GUI/Common", "BackGround/popup_base") as Texture2D;
		
		m_StyleButton = new GUIStyle();
		m_StyleButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_buy_n") as Texture2D;
		m_StyleButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_buy_c") as Texture2D;
		m_StyleButton.font = MngGUI.GetFont(30);
		m_StyleButton.normal.textColor = new Color(255.0f/255.0f, 174.0f/255.0f, 0.0f/255.0f);
		m_StyleButton.active.textColor = new Color(255.0f/255.0f, 174.0f/255.0f, 0.0f/255.0f);
		m_StyleButton.alignment = TextAnchor.MiddleCenter;
		
		m_StyleNormalText = new GUIStyle();
		m_StyleNormalText.font = MngGUI.GetFont(24);
		m_StyleNormalText.normal.textColor = Color.white;
		m_StyleNormalText.active.textColor = Color.white;
		m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
		m_StyleNormalText.wordWrap = true;
		
		m_StyleEmpty = new GUIStyle();
	}
	
	private IEnumerator Start ()
	{
		yield return StartCoroutine(GUIResourcesLoad());

		m_retBoxBase = new Rect(0.0f, 0.0f, 512.0f, 256.0f);
		m_retOk = new Rect(330.0f, 175.0f, 128.0f, 64.0f);
		m_retCancel = new Rect(70.0f, 175.0f, 128.0f, 64.0f);
		m_retClick = new Rect(192.0f, 175.0f, 128.0f, 64.0f);
		m_retMessage = new Rect(25.0f, 30.0f, 460.0f, 140.0f);
		
		m_strTitle = " - TEST - ";
		
		// Keeps the box alive across scene loads until DeleteMessageBox destroys it.
		DontDestroyOnLoad(this);
		
		m_strMessageYes = DataMng.m_StringTable.GetMsgString("GUI_COMMON_MSG_YES");
		m_strMessageNo = DataMng.m_StringTable.GetMsgString("GUI_COMMON_MSG_NO");

		m_bLoadDone = true;
	}
	
	// 화면 갱신으로 인한 MessageBox 위치 변경
	private void ReSetGUIPosition()
	{
		// Layout is recomputed only when the width changes; a change in height alone keeps the old
		// rects. The box is centred using integer halves, so 1024x768 gives (256, 256).
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			m_CurVerticalRes = Screen.height;
			m_retBoxWindow = new Rect(0.0f, 0.0f, m_CurHorizontalRes, m_CurVerticalRes);
			m_retBoxGroup = new Rect(m_CurHorizontalRes/2 - 256, m_CurVerticalRes/2 - 128, 512, 256);
		}
	}
	
	// 화면 갱신으로 인한 MessageBox 위치 변경
	private void InitGUIPostion()
	{
		// Used when MngGUI.GUIRatio() is false: the window and box follow the native resolution,
		// though the recompute is still triggered by the real screen width.
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			m_CurVerticalRes = Screen.height;
			m_retBoxWindow = new Rect(0.0f, 0.0f, MngGUI.m_nativeHorizontalRes, MngGUI.m_nativeVerticalRes);
			m_retBoxGroup = new Rect(MngGUI.m_nativeHorizontalRes/2.0f - 256.0f, MngGUI.m_nativeVerticalRes/2.0f - 128.0f, 512, 256);
		}
	}
	
	void Update ()
	{
		if(m_bTime)
		{
			m_fTime += Time.deltaTime;
			// The timeout dismisses the box without calling either callback.
			if (m_fTime >= m_fLimitTime)
			{
				DeleteMessageBox();
			}
		}
	}
	
	void OnGUI()
	{
		if (m_bLoadDone == false)
			return;

		if(MngGUI.GUIRatio())
			ReSetGUIPosition();
		else
			InitGUIPostion();
		
		
		// GUI 크기는 그림의 사이즈대로 가져감.
		GUI.Window(GetInstanceID(), m_retBoxWindow, MessageBoxWindow, string.Empty, m_StyleWindow);
		
		if(m_bBringWindowToFront)
		{
			GUI.BringWindowToFront(GetInstanceID());
			m_bBringWindowToFront = false;
		}
	}
	
	// 메시지 창 GUI 출력
	private void MessageBoxWindow(int windowID)
	{
		GUI.BeginGroup(m_retBoxGroup);
		GUI.DrawTexture(m_retBoxBase, m_texBoxBase);

		GUI.Label(m_retMessage, m_strMessage, m_StyleNormalText);

		switch(m_eBoxType)
		{
		case MESSAGEBOX_TYPE.MB_ONE: // 버튼 하나
			if(GUI.Button(m_retClick, "Click", m_StyleButton))
			{
				SoundGUI.PlayEffect("ButtonClick");
				// The callback runs before the box is removed.
				if(m_delOK != null)
					m_delOK();
				DeleteMessageBox();
			}
			// 웹에서는 엔터키 처리를 Input 으로 한다
			if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_WEB)
			{
				// Input.GetKeyUp stays true for the whole frame while OnGUI runs for several
				// events, so limiting this to Repaint fires the OK action once.
				if(Input.GetKeyUp(KeyCode.Return) && Event.current.type == EventType.Repaint)
				{
					SoundGUI.PlayEffect("ButtonClick");
					if(m_delOK != null)
						m_delOK();
					DeleteMessageBox();
				}
			}
			break;
		case MESSAGEBOX_TYPE.MB_TWO: // 두개
			if(GUI.Button(m_retOk, m_strMessageYes, m_StyleButton))
			{
				SoundGUI.PlayEffect("ButtonClick");
				if(m_delOK != null)
					m_delOK();
				DeleteMessageBox();
			}
			
			if(GUI.Button(m_retCancel, m_strMessageNo, m_StyleButton))
			{
				SoundGUI.PlayEffect("ButtonClick");
				if(m_delCANCEL != null)
					m_delCANCEL();
				DeleteMessageBox();
			}
			break;
		}
		GUI.EndGroup();
		
		// Invisible full-window button drawn after the real buttons, so those handle their clicks
		// first. Remaining clicks are taken here instead of passing through to other GUI.
		GUI.Button(m_retBoxWindow, string.Empty, m_StyleEmpty);
	}
	
	// 메시지 박스 오브젝트 제거
	private void DeleteMessageBox()
	{
		GameObject targetObj;
		
		// MessageBoxList 에서 해당 인스턴스 ID 값 제거
		for(int i=0; i<MngGUI.MessageBoxList.Count; i++)
		{
			// Only the first matching entry is removed.
			int iInstanceID = (int)MngGUI.MessageBoxList[i];
			
			if(m_ParentInstanceID == iInstanceID)
			{
				MngGUI.MessageBoxList.RemoveAt(i);
				break;
			}
		}
		
		targetObj = GameObject.Find("MessageBox" + m_ParentInstanceID);
		Destroy(targetObj);
	}
	
	public void SetMessage(string strMessage)
	{
		m_strMessage = strMessage;
	}
	
	public void SetInstanceID(int iInstanceID)
	{
		m_ParentInstanceID = iInstanceID;
	}
	
	public void SetBoxType(MESSAGEBOX_TYPE eType)
	{
		m_eBoxType = eType;
	}
	
	public void SetTitle(string strTitle)
	{
		m_strTitle = strTitle;
	}
	
	public void SetTime(float fTime)
	{
		// Restarts the countdown; Update dismisses the box once fTime seconds of Time.deltaTime
		// have added up.
		m_bTime = true;
		m_fTime = 0.0f;
		m_fLimitTime = fTime;
	}
	
	public void SetOkMethod(MngGUI.dele Method)
	{
		m_delOK = new MngGUI.dele(Method);
	}
	
	public void SetCancelMethod(MngGUI.dele Method)
	{
		m_delCANCEL = new MngGUI.dele(Method);
	}
}
