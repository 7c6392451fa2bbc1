/*
 * Renders what the attached camera sees into a PNG for the HUD minimap. It also maps world
 * positions to pixels on that image through the same camera, so markers line up only while the
 * camera keeps the placement it had when saving.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
[ExecuteInEditMode()]
public class MiniMap : MonoBehaviour 
{
	public Texture2D 				MiniMapTex;
	public int 						Textrue_Width = 128;
	public int 						Textrue_Height = 128;	
	public Vector2 					GuiPos = new Vector2(700, 60);
	private Vector2 				PlayerTexSize = new Vector2(16, 16);
	
	// Use this for initialization
	void Start () 
	{
		GuiPos = new Vector2(704, 60);
		camera.pixelRect = new Rect(0, 0, Textrue_Width, Textrue_Height);	
	}
	
	public Vector2 				GetPlayerTexSize()	{ return PlayerTexSize;	}
	
	public void SaveMiniMap(string LevelName) 
	{
		RenderTexture rt = RenderTexture.GetTemporary(Textrue_Width, Textrue_Height, 16);
		RenderTexture backup = camera.targetTexture;
		camera.targetTexture = rt;
		
		bool backupFogState = RenderSettings.fog;
    	RenderSettings.fog = false;	
    	// Mask 1 renders only layer 0, with fog off, for the capture. Afterwards the mask is set
    	// to 0, not back to its earlier value.
    	camera.cullingMask = 1;
		camera.DoClear();
		camera.Render();
		
		string filename = "./Assets/Resources/GUI/HUD/Minimap/" + LevelName + "_minimap.png";
		MiniMapTex = Util.RenderTexToPNG(camera.targetTexture, filename);
		if(MiniMapTex == null) {
			Debug.LogError("MiniMap Textrue is Not Exist!!!!!!!!");
			return;
		}
		
		camera.targetTexture = backup;
		
		RenderSettings.fog = backupFogState;
		camera.cullingMask = 0;
		
		Debug.Log(filename);
		
		RenderTexture.ReleaseTemporary(rt);		
	}
	
	public Vector2 GetMiniMapCoord(Vector3 Pos)
	{
		Vector3 Result = camera.WorldToViewportPoint(Pos);		
		
		// Viewport coordinates run from 0 to 1 and are scaled by the texture size: (0.5, 0.25)
		// maps to (64, 32) on a 128 by 128 map.
		Vector2 CurPos = new Vector2(Result.x * Textrue_Width, Result.y * Textrue_Height);				
		
		return CurPos;
	}
}
