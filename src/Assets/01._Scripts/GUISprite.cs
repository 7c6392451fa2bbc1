/*
 * Plays a horizontal sprite strip frame by frame in the immediate-mode GUI. The frame counter and
 * timer belong to each instance, so each animation needs its own GUISprite, drawn from OnGUI.
 */
using UnityEngine;

public class GUISprite
{
	public float Speed =  0.01f;
	public bool Repeat = true;
	
	private int m_iCount = 0;
	private float m_fTime =  0.0f;

	private Rect m_retTexture = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

	public GUISprite ()
	{

	}
	
	public void DrawSprite(Rect ViewPosition, Texture SpriteImage, int SpriteWidth, int SpriteCount)
	{
		
		if(SpriteImage == null)
		{
			Debug.LogError("Texture Null");
			return;
		}
		
		m_retTexture.width = SpriteImage.width;
		m_retTexture.height = SpriteImage.height;
		

		GUI.BeginGroup(ViewPosition);
		GUI.DrawTexture(m_retTexture, SpriteImage);
		GUI.EndGroup();

		m_fTime += Time.deltaTime;

		// 이미지 재생
		if(m_fTime > Speed)
		{
			m_iCount++;
			if(m_iCount >= SpriteCount)
			{
				if(Repeat)
				{
					m_iCount = 0;
				}
				else
				{
					// Without Repeat the last frame is held.
					m_iCount = SpriteCount - 1;
				}
			}
			// Shifting the whole strip left inside the clipping group shows one frame: width 64
			// and frame 3 give x = -192.
			m_retTexture.x = -1 * SpriteWidth * m_iCount;
			m_fTime = 0.0f;
		}
	}
}
