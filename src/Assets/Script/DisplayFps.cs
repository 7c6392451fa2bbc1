/*
 * Each frame shows 1/deltaTime in the GUIText of DisplayFPSObj, which is looked up once at Start;
 * the update is skipped if the object is absent.
 */
using UnityEngine;

public class DisplayFps : MonoBehaviour
{
    GameObject m_pObjPtr;

    void Awake() { }

    void Start() 
    {
        m_pObjPtr = GameObject.Find("DisplayFPSObj");
    }

    void Update()
    {
        if (m_pObjPtr != null)
        {
            m_pObjPtr.guiText.text = (1.0f / Time.deltaTime).ToString();
        }
    }
}
