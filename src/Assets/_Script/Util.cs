/*
 * Static helpers for a Unity racing client: they toggle and walk GameObject hierarchies, snap
 * objects to ground by raycast, run ray, point and box tests against planes, pack colors to and
 * from ints, copy car part and sticker ids into arrays, score team races, read render textures
 * into PNGs and pick a save folder for each platform. No state is shared between calls, and every
 * method works only on its arguments, the scene, or static ClientMain, NetMng and
 * BoResourceManager calls. SetOnGround relies on GetGroundContact, the hierarchy collectors rely
 * on GetParentGo, PlayCutScene uses FindComponent, and IsMyTeamWin uses GetWinnerTeam, which
 * scores ranks through GetTeamGamePoint.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using System.Collections;


//-----------------------------------------------
public class Util
{
	public Util ()
	{
	}

	#region Static
	//-----------------------------------------------
	static public void SetActive( Transform transform, bool on )
	{
		if ( transform != null ) {
			// Only the root's own active flag is compared, so if the root already matches,
			// descendants whose state differs are left as they are.
			if ( transform.gameObject.active == on	) {
				return;
			}
			transform.gameObject.SetActiveRecursively( on );
		}
	}

	static public void SetRender( Transform transform, bool on )
	{
		if ( transform != null ) {
			Renderer ren;
			ren = transform.gameObject.renderer;
			if ( ren != null ) {
				ren.enabled = on;
			}
			
			// GetComponentsInChildren also returns the root's own Renderer, so the root is set
			// again here; every result is a Renderer because the search is filtered by that type.
			Component[] rens = transform.gameObject.GetComponentsInChildren(typeof(Renderer));
			Renderer r;
			foreach (Component c in rens) {
				r = (Renderer)c;
				r.enabled = on;	
			}			
		}
	}

	//-----------------------------------------------
	static public void SetOnGround( Transform t, float raylength, float heightoffset )
	{
		Vector3 origin = t.position;
		// The ray follows the object's local down, so a tilted object casts along its tilt rather
		// than straight down.
		Vector3 down = t.TransformDirection( Vector3.down );
		
		Vector3 resultPos = Vector3.zero;
		Vector3 resultUp  = Vector3.up;
		bool bGround = false;
		
		bGround = GetGroundContact( origin, down, raylength, ref resultPos, ref resultUp );
		if ( bGround )
		{
			float resultY = resultPos.y + heightoffset;
			// Only y is replaced, so the object keeps its horizontal position and sits
			// heightoffset above the hit point.
			t.position = new Vector3( t.position.x, resultY, t.position.z );
			// 바닥의 노말과 자신의 right를 벡터 곱한다. 즉 . z+바닥노말을 수행.			
			Vector3 newforward = Vector3.Cross( t.right, resultUp );
			// Right crossed with the ground normal gives a forward lying along the slope; on flat
			// ground with normal (0,1,0) and right (1,0,0) the result is (0,0,1).
			t.forward = newforward;
		}
	}

	static public void AdjustParticleEmission( GameObject pGoPtr, float rRatio, bool bApplyChild )
	{
		// Emission is multiplied, not set, so calling twice with 0.5 leaves a quarter; for example
		// min 10 and max 20 become 5 and 10 after one call.
		Component temp = pGoPtr.GetComponent( typeof( ParticleEmitter ) );
		if ( temp != null )
		{
			ParticleEmitter cPtclEmit = temp as ParticleEmitter;
			cPtclEmit.minEmission *= rRatio;
			cPtclEmit.maxEmission *= rRatio;
		}
		
		if ( bApplyChild )
		{
			Component[] tempArr = pGoPtr.GetComponentsInChildren( typeof( ParticleEmitter ) );
			if ( tempArr != null )
			{
				for ( int i = 0; i < tempArr.Length; ++i )
				{
					// GetComponentsInChildren includes the root's own emitter, which was already
					// scaled above, so it is skipped here to avoid scaling it twice.
					if ( tempArr[ i ] == temp )
						continue;
					ParticleEmitter cPtclEmit = tempArr[ i ] as ParticleEmitter;
					cPtclEmit.minEmission *= rRatio;
					cPtclEmit.maxEmission *= rRatio;
				}
			}
		}
	}
	
	//-----------------------------------------------
	static public bool GetGroundContact( Vector3 origin, Vector3 down, float raylength, ref Vector3 pos, ref Vector3 up )
	{
		RaycastHit hit;
		// The mask selects layer 9 alone, so colliders on any other layer are ignored by the ray.
		int layer = ( 1 << 9 );

        bool hasHit = false;

        if (Physics.Raycast(origin, down, out hit, raylength, layer))
        {
            // pos and up are written only on a hit; on a miss the caller's values stay as they
            // were.
            pos = hit.point;
            up = hit.normal;
            hasHit = true;
        }

		return hasHit;
	}

	//-----------------------------------------------
	static public float ClampAngle( float angle, float min, float max )
	{
		// Using <= means 0 becomes 360 and is then brought back to 0 by the next loop, so the
		// angle ends in [0, 360) before clamping; for example -30 becomes 330, and 720 becomes 0.
		while ( angle <= 0 ) {
			angle += 360;
		}
		while ( angle >= 360 ) {
			angle -= 360;
		}
		
		return Mathf.Clamp(angle, min, max);
	}
    
    //-----------------------------------------------
    // 실수 자르기 
    static public float ClampFloat( int point, float val )
	{
        // Truncates toward zero to point decimals: point 2 and 3.14159 give 314.159, then 314,
        // then 3.14; -1.239 gives -1.23.
        double dValue = (double)val * (double)Mathf.Pow( 10, point );
        int iValue = ( int )dValue;
        dValue = ( double )iValue / ( double )Mathf.Pow( 10, point );
        return ( float )dValue;
	}
	//-----------------------------------------------
	// 0xffffff 칼라에 알파 채널 넣기 
	static public int AddAlphaToColor( int iColor )
	{
		// Sets the top byte to 0xff and leaves the low 24 bits as they are, so 0x336699 becomes
		// 0xFF336699, a negative int.
		int iResultColor = iColor | unchecked( ( int )0xff000000 );
		
		return iResultColor;
 	}
	
	// 구조가 중복되지만, 명확히 나누기 위해서 그리 했음. 
	// 박스를 인덱스로 나누어서 배열해 넘김. 
	//-----------------------------------------------
	static public uint[] GetPartInfo( GS_ST.EfExternalInfo oInfo )
	{
		// Slot 0 is always 0 and the wheel id fills both slots 1 and 2, giving eight slots for
		// seven fields.
		uint[] uPatrsIndexArray = new uint[ 8 ];
		
		uPatrsIndexArray[ 0 ]	= 0;
		uPatrsIndexArray[ 1 ]	= oInfo.uiWheel;
		uPatrsIndexArray[ 2 ]	= oInfo.uiWheel;
		uPatrsIndexArray[ 3 ]	= oInfo.uiWing;
		uPatrsIndexArray[ 4 ]	= oInfo.uiFrontBumper;
		uPatrsIndexArray[ 5 ]	= oInfo.uiRearBumper;
		uPatrsIndexArray[ 6 ]	= oInfo.uiSideSkirt;
		uPatrsIndexArray[ 7 ]	= oInfo.uiTire;
		
		return uPatrsIndexArray;
	}
	static public uint[] GetStickerInfo( GS_ST.EfExternalInfo oInfo )
	{
		// Slots are indexed by the sticker enum values, so each of those four values must be below
		// 4.
		uint[] uStickerIDArray = new uint[ 4 ];
		
		uStickerIDArray[ ( uint )( EnumStickerType.STICKER_PLATE ) ]				= oInfo.uiSticker1;
		uStickerIDArray[ ( uint )( EnumStickerType.STICKER_TOP ) ]					= oInfo.uiSticker2;
		uStickerIDArray[ ( uint )( EnumStickerType.STICKER_ARROW_RIGHT ) ] 			= oInfo.uiSticker3;
		uStickerIDArray[ ( uint )( EnumStickerType.STICKER_ARROW_LEFT ) ] 			= oInfo.uiSticker4;
		
		return uStickerIDArray;
	}

	// 편의 함수류
	//--------------//--------------//--------------//--------------
	static public MiniMap GetMiniMapScript()
	{
		try
		{
			GameObject temp = GameObject.Find("MiniMapObject");
			if ( temp != null )
			{
				// GetChild(0) throws when the found object has no children; the catch below logs
				// that and returns null.
				Transform child  = temp.transform.GetChild(0);
				MiniMap rciMiniMapCam = child.gameObject.GetComponent(typeof(MiniMap)) as MiniMap;
				
				return rciMiniMapCam;
			}

			return null;
		}
		catch (System.Exception e) {

			ClientMain.DebugMsg(e);
			return null;
		}
	}

	/// <summary>
	/// 컷씬을 진행시킨다. true면 스타트 false면 엔드 
	/// </summary>
	static public bool PlayCutScene(string CutSceneObjName, bool OnOFF)
	{
		SceneEvent rciScriptScene = Util.FindComponent( CutSceneObjName, typeof(SceneEvent) ) as SceneEvent;
		if ( rciScriptScene != null ) {

			// Only the object named "StartCutScene" also switches PlayGUI's cut-scene drawing, and
			// that happens before the scene event starts or ends.
			if (CutSceneObjName == "StartCutScene")
			{
				PlayGUI rciPlayGui = Util.FindComponent( "PlayGUI", typeof(PlayGUI) ) as PlayGUI;
				rciPlayGui.DrawCutScene(OnOFF);
			}

			if (OnOFF == true)
			{
				ClientMain.DebugMsg(CutSceneObjName + " [Start]");
				rciScriptScene.StartSceneEvent();				
			}
			else
			{
				ClientMain.DebugMsg(CutSceneObjName + " [End]");
				rciScriptScene.EndSceneEvent();				
			}
			
			return true;
		}

		// False means no object with that name carries a SceneEvent, so nothing was started or
		// ended.
		return false;
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// 대략적인 플레이 인원을 가져옴.
	/// 약간의 오차가 있음.
	/// </summary>
	///
	static public int GetPlayerCount()
	{
        if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
        {
            // -1 marks that the current scene is not the game scene, so no count is available.
            return -1;
        }

        SceneGame rciGame = ClientMain.GetScene( ESceneID.EScene_Game ) as SceneGame;
        return rciGame.GetPlayingPlayerCount();
	}

	static public byte[] RenderTexToPNGByte( RenderTexture rTex )
	{
		Texture2D tempTex = new Texture2D( rTex.width, rTex.height );

		// ReadPixels reads from the active render texture, so rTex is made active just for the
		// copy and the active slot is then cleared to null.
		RenderTexture.active = rTex;
		tempTex.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
		tempTex.Apply();
		RenderTexture.active = null;
		
		// The Texture2D made here is not returned, only its PNG bytes.
		return tempTex.EncodeToPNG();
	}
	
	static public Texture2D RenderTexToPNG( RenderTexture rTex, string PathFileName )
	{
		// RGB24 without mipmaps, so the saved PNG carries no alpha; the returned texture belongs
		// to the caller.
		Texture2D texture2D = new Texture2D(rTex.width, rTex.height, TextureFormat.RGB24, false);
        RenderTexture.active = rTex;
		texture2D.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
		
		texture2D.Apply();
		RenderTexture.active = null;
		
		// The file at PathFileName is overwritten if it exists.
		File.WriteAllBytes( PathFileName, texture2D.EncodeToPNG ()  );
		
		return texture2D;
	}
	
	// 오브젝트 검색 
	static public Component FindComponent( string ObjectName, Type ComponentType )
	{
		GameObject rGOTemp = GameObject.Find( ObjectName );
		
		if ( rGOTemp == null ) {
			// Null covers both cases: no object with that name, or an object without the requested
			// component.
			return null;
		}
		
		Component rCompoTemp = rGOTemp.GetComponent( ComponentType );
		
		return rCompoTemp;
	}
	
	//-------------------------------------------------
	static public void IntToColor( ref Color colResult, int iColorValue )
	{
		// Reads the int as ARGB, alpha in the top byte; for example 0xFF336699 gives a 1, r 0.2, g
		// 0.4, b 0.6.
		int alpha = ( int )( ( iColorValue & 0xff000000 ) >> 24 );
		int red   = ( iColorValue & 0x00ff0000 ) >> 16;
		int green = ( iColorValue & 0x0000ff00 ) >> 8;
		
		int blue  = ( iColorValue & 0x000000ff );
		
		colResult.a = alpha / 255.0f;
		colResult.r = red 	/ 255.0f;
		colResult.g = green	/ 255.0f;
		colResult.b = blue	/ 255.0f;
	}
	static public int ColorToInt( int R, int G, int B )
	{
		// The three-argument Color has alpha 1, so the packed result always has 255 in its top
		// byte.
		Color color = new Color(R/255.0f,G/255.0f,B/255.0f);
		return ColorToInt(ref color);
	}

	static public int ColorToInt( ref Color colValue )
	{
		int iResultValue = 0;
		// Packs in the same ARGB order that IntToColor reads: a goes to the top byte, then r, g
		// and b in the low byte, whatever the local names say; each channel is truncated, not
		// rounded, when scaled to 0..255.
		int redValue = ( int )( colValue.a * 255.0f );
		int greenValue = (int)( colValue.r * 255.0f );
		int blueValue = (int)( colValue.g * 255.0f );
		int alphaValue = (int)( colValue.b * 255.0f );
		
		redValue <<= 24;
		greenValue <<= 16;
		blueValue <<= 8;
		
		iResultValue = redValue + greenValue + blueValue + alphaValue;
		return iResultValue;
	}
	
	//-----------------------------------------------
	// 게임 오브젝트를 최상위 노드 기준으로 on/off ( on 만 적용 )
	static public void EnableAllGameObject( ref GameObject pGoPtr )
	{
		int childCount = pGoPtr.transform.GetChildCount();
		
		// Each node's own flag is set, depth first through all descendants, so children that were
		// switched off one by one come back on as well.
		pGoPtr.active = true;
		
		GameObject cTempGoPtr = null;
		for ( int i = 0; i < childCount; ++i )
		{
			cTempGoPtr = pGoPtr.transform.GetChild( i ).gameObject;
			EnableAllGameObject( ref cTempGoPtr );
		}
	}

	//모든 노드 disable , 
	//-----------------------------------------------
	// 게임 오브젝트를 최상위 노드 기준으로 on/off ( off 만 적용 )
	static public void DisableAllGameObject( ref GameObject pGoPtr )
	{
		int childCount = pGoPtr.transform.GetChildCount();
		
		// Same depth-first walk as EnableAllGameObject, clearing every node's own flag rather than
		// only the root's.
		pGoPtr.active = false;
		
		GameObject cTempGoPtr = null;
		for ( int i = 0; i < childCount; ++i )
		{
			cTempGoPtr = pGoPtr.transform.GetChild( i ).gameObject;
			DisableAllGameObject( ref cTempGoPtr );
		}
	}
	
	//-----------------------------------------------
	// 충돌 판정 
	//-----------------------------------------------
	static public bool PointInAABB( ref Vector3 vecPoint, ref Vector3 vecMinBox, ref Vector3 vecMaxBox, bool bIgnoreX, bool bIgnoreY, bool bIgnoreZ )
	{
		// X
		if ( !bIgnoreX )
		{
			// Bounds are inclusive, so a point lying exactly on a face counts as inside; an
			// ignored axis never rejects.
			if( vecPoint.x < vecMinBox.x || vecPoint.x > vecMaxBox.x )
			{
				return false;
			}
		}
		
		// Y
		if ( !bIgnoreY )
		{
			if( vecPoint.y < vecMinBox.y || vecPoint.y > vecMaxBox.y )
			{
				return false;
			}
		}
		
		// Z
		if ( !bIgnoreZ )
		{
			if( vecPoint.z < vecMinBox.z || vecPoint.z > vecMaxBox.z )
			{
				return false;
			}
		}
		
		return true;
	}
	
	static public bool IntersectRayToPlane( ref float rResultT, ref Vector3 vecOriginRef, ref Vector3 vecVelocityRef, ref Vector3 vecPlaneNormalRef, ref Vector3 vecPlanePoint, bool bUseBiDirectional )
	{
		// 속도벡터와 평면 노멀 벡터의 내적값 구하기
		float rDotValue = Vector3.Dot( vecVelocityRef, vecPlaneNormalRef );
		
		// 내적값이 음수이면, rResult t 는 t >= 0 이거나 레이가 평명과 역방향일때만 유효하다. 
		// 양면체크 여부 ( 뒷면도 체크 여부 )
		if ( bUseBiDirectional == false && rDotValue > -0.00001f )
		{
			return false;
		}
		
		Vector3 vecTemp = vecOriginRef - vecPlanePoint; 
		float rTemp = Vector3.Dot( vecTemp, vecPlaneNormalRef );
		// 내적값이 양수이면, rResult t는 t <= 0 일때만 유효하다. 
		// 또는 t값이 0보다 작으면 충돌하지 않은 것으로 간주한다.
		// 또는 t값이 1.0f보다 크면, 앞으로의 0.16초간의 속도 벡터가 아직 평면에 도달하지 못했음을 의미함.
		// 0.0f라는 의미는 평면이 원점에 있다는 것이다. 
		rResultT = rTemp / -rDotValue;
		if ( rResultT < 0.0f || rResultT > 1.0f)
		{
			return false;
		}
		
		return true;
	}
	
	static public bool IntersectRayToPlane( ref float rResultT, ref Vector3 vecOriginRef, ref Vector3 vecVelocityRef, ref Vector3 vecPlaneNormalRef, float rPlaneDistance, bool bUseBiDirectional )
	{
		
		// 속도벡터와 평면 노멀 벡터의 내적값 구하기
		float rDotValue = Vector3.Dot( vecVelocityRef, vecPlaneNormalRef );
		
		// 내적값이 음수이면, rResult t 는 t >= 0 이거나 레이가 평명과 역방향일때만 유효하다. 
		// 양면체크 여부 ( 뒷면도 체크 여부 )
		if ( bUseBiDirectional == false && rDotValue > -0.00001f )
		{
			return false;
		}
		
		// The plane is taken as dot(n, x) + distance = 0, so this is the origin's signed distance;
		// apart from that the test matches the point-and-normal overload above.
		float rTemp = Vector3.Dot( vecOriginRef, vecPlaneNormalRef ) + rPlaneDistance;
		// 내적값이 양수이면, rResult t는 t <= 0 일때만 유효하다. 
		// 또는 t값이 0보다 작으면 충돌하지 않은 것으로 간주한다.
		// 또는 t값이 1.0f보다 크면, 앞으로의 0.16초간의 속도 벡터가 아직 평면에 도달하지 못했음을 의미함.
		// 0.0f라는 의미는 평면이 원점에 있다는 것이다. 
		rResultT = rTemp / -rDotValue;
		if ( rResultT < 0.0f || rResultT > 1.0f)
		{
			return false;
		}
		
		return true;
	}
	//-----------------------------------------------
	// 점과 평면의 분류 
	//-----------------------------------------------
	// 분류 형태
	// CLASSIFY_INFRONT, // 앞 
	// CLASSIFY_BEHIND, // 뒤
	// CLASSIFY_ON_PLANE, // 걸침 
	static public EnumClassifyType ClassifyPointToPlane( Vector3 vecPoint, Vector3 vecPlaneNormal, float rPlaneDistance )
	{
		// Signed distance with a 0.001 band on each side: anything inside the band is reported as
		// on the plane.
		float dot = Vector3.Dot(vecPoint, vecPlaneNormal) + rPlaneDistance;
		
		EnumClassifyType eResult = EnumClassifyType.CLASSIFY_ON_PLANE;
		
		if ( dot < -0.001f )
			eResult = EnumClassifyType.CLASSIFY_BEHIND;

		if ( dot > 0.001f )
			eResult = EnumClassifyType.CLASSIFY_INFRONT;
		
		return eResult;
	}
	
	// 게임 오브젝트의 계층 정보 가져오기
	static public string GetParentGoFullPath( GameObject pGoPtr )
	{
		string rResultString = string.Empty;
		
		GameObject curGoPtr = pGoPtr;
		while ( true )
		{
			if ( curGoPtr.transform.parent == null )
			{
				break;	
			}
			
			// Only ancestors are added, root first, each followed by a slash; for Root > Car >
			// Wheel, passing Wheel gives "Root/Car/", and a root object gives an empty string.
			string temp = curGoPtr.transform.parent.name + "/";
			rResultString = temp + rResultString;
			curGoPtr = curGoPtr.transform.parent.gameObject;
		}
		
		return rResultString;
	}
	
	//-----------------------------------------------
	static public GameObject GetTopLevelGo( ref GameObject pGoRef )
	{
		GameObject resultGoPtr = pGoRef;
		GameObject childGoPtr = null;
		while ( true )
		{
			childGoPtr = GetParentGo( ref resultGoPtr );
			if ( childGoPtr == null ) {
				// Returns the argument itself when it has no parent.
				return resultGoPtr;
			}
			
			resultGoPtr = childGoPtr;
		}
	}

	//-----------------------------------------------
	static public GameObject GetParentGo( ref GameObject pGoRef )
	{
		if ( ( pGoRef.transform == null ) ||
		   	 ( pGoRef.transform.parent == null ) )
		{
			return null;
		}
		return pGoRef.transform.parent.gameObject;
	}

	//-----------------------------------------------
	static public void CollectParentGo( ref ArrayList pResultArrayRef, ref GameObject pGoRef )
	{
		GameObject curGoPtr = pGoRef;
		GameObject parentGoPtr = null;
		while ( true )
		{
			parentGoPtr = GetParentGo( ref curGoPtr );
			if ( parentGoPtr == null )
				return;
			
			// Ancestors are appended nearest first, ending with the root; the list is not cleared
			// beforehand.
			pResultArrayRef.Add( parentGoPtr );
			curGoPtr = parentGoPtr;
		}
	}
	
	//-----------------------------------------------
	static public void CollectChildGo( ref ArrayList pResultArrayRef, ref GameObject pGoRef )
	{
		int childCount = pGoRef.transform.GetChildCount();

		GameObject cur = null;
		for ( int i = 0; i < childCount; ++i )
		{
			cur = pGoRef.transform.GetChild( i ).gameObject;
			// Pre-order depth first: each child is added before its own children, and the starting
			// object itself is never added.
			pResultArrayRef.Add( cur );
			
			if ( cur.transform.GetChildCount() > 0 )
				CollectChildGo( ref pResultArrayRef, ref cur );
		}
	}
	
	//-----------------------------------------------
	static public EnumClassifyType ClassifyPlaneToAABB( ref Plane cPlaneRef, ref Bounds cBoundRef )
	{
		// p becomes the box corner with the least signed distance to the plane and n the corner
		// with the greatest, chosen axis by axis from the sign of the normal.
		Vector3 p = Vector3.zero;
		Vector3 n = Vector3.zero;
		// Compute the support point to the negative halfspace
		if (cPlaneRef.normal.x > 0.0f) {
			n.x = cBoundRef.max.x;
			p.x= cBoundRef.min.x; 
		}
		else {
			n.x = cBoundRef.min.x;
			p.x = cBoundRef.max.x;
		}			
		
		if (cPlaneRef.normal.y > 0.0f) {
			n.y = cBoundRef.max.y;
			p.y = cBoundRef.min.y; 
		}
		else {
			n.y = cBoundRef.min.y;
			p.y = cBoundRef.max.y;
		}				
		
		if (cPlaneRef.normal.z > 0.0f) {
			n.z = cBoundRef.max.z;
			p.z = cBoundRef.min.z; 
		}
		else {
			n.z = cBoundRef.min.z;
			p.z = cBoundRef.max.z;
		}				
		
		// If even the lowest corner is in front, the whole box is in front; otherwise, if the
		// highest corner is in front, the box spans the plane; if neither, it is behind.
		float rDotValue = Vector3.Dot(cPlaneRef.normal, p);
		// Over halfspace
		if( rDotValue + cPlaneRef.distance > 0.0f )
			return EnumClassifyType.CLASSIFY_INFRONT;
		
		// Compute the support point to the positive halfspace
		rDotValue = Vector3.Dot(cPlaneRef.normal, n);
		// Into halfspace
		if( rDotValue + cPlaneRef.distance > 0.0f )
			return EnumClassifyType.CLASSIFY_SPANNING;
		
		// Under halfspace
		return EnumClassifyType.CLASSIFY_BEHIND;
	}
	
	//-----------------------------------------------
	static public void MultiplyColorToTexture( Texture2D pResultRef, Texture2D pTexRef, Color colRef )
	{
		// 텍스처의 사이즈가 서로 같은지 판정함.
		if ( pResultRef.width != pTexRef.width ||
			 pResultRef.height != pTexRef.height	)
		{
			// Sizes must match exactly; on a mismatch the result texture is left untouched.
			Debug.LogError( "Wrong texture-size...calling Dana!!!" );
			return;
		}
		
		int iWidth = pTexRef.width;
		int iHeight = pTexRef.height;
		
		for ( int i = 0; i < iHeight; i++ )
		{
			for ( int j = 0; j < iWidth; j++ )
			{
				Color  temp = pTexRef.GetPixel( j, i );
				Color newColor;
				
				newColor.r = temp.r * colRef.r;
				newColor.g = temp.g * colRef.g;
				newColor.b = temp.b * colRef.b;
				// RGB are multiplied by the tint and alpha is kept; SetPixel changes only the CPU
				// copy, so the caller has to call Apply on pResultRef afterwards.
				newColor.a = temp.a;
				pResultRef.SetPixel( j, i, newColor );
			}
		}
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// 탈것 데이터 기본적으로 채워넣기
	/// 일단, 장착하는 부속,색, 차종에 관한 것이므로. 
	/// 각종 스킬과 이펙트에 관한 정보는 따로 채워넣거나 모자름.
	/// </summary>
	static public void FillDataToBoUserCarInfo( ref BoUserCarVisualInfo pResultInfoRef, ref GS_ST.EfExternalInfo oInfoRef )
	{
		// m_uPartsIndexArray must already be allocated and large enough for every parts enum
		// index; the wheel id is copied to four slots and the wing id to three.
		pResultInfoRef.m_eCarType = BoResourceManager.GetCarType( ( uint )oInfoRef.uiCarItem );
		
		pResultInfoRef.m_iBodyColor = oInfoRef.iColor;
		
		// 몸체 
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_BODY) ]			= 0;
		
		// 바퀴
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_WHEEL) ]			= oInfoRef.uiWheel;
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_WHEEL_2) ] 		= oInfoRef.uiWheel;
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_WHEEL_3) ]		 	= oInfoRef.uiWheel;
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_WHEEL_4) ]		 	= oInfoRef.uiWheel;
		
		// 날개 
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_WING) ]		 	= oInfoRef.uiWing;
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_WING_2) ]		 	= oInfoRef.uiWing;
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_WING_3) ]		 	= oInfoRef.uiWing;
		
		// 범퍼 
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_BUMPER_FRONT) ]	= oInfoRef.uiFrontBumper;
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_BUMPER_REAR) ]	 	= oInfoRef.uiRearBumper;
		
		// 사이드 
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_SIDE) ]	 		= oInfoRef.uiSideSkirt;

		// 타이어 
		pResultInfoRef.m_uPartsIndexArray[ (int)(EnumPartsType.PARTS_TIRE) ]	 		= oInfoRef.uiTire;
	}
	
	//---------------------------------------------------------------------
	static private int GetTeamGamePoint( int Rank )
	{
		if ( Rank == 0 )
		{
			// Success : 12 Point
			return 12;
		}

		// Fail
		//  1 = 9  
		//  2 = 8  
		//  3 = 7 
		//  4 = 6 
		//  5 = 5
		return ( 10 - Rank );
	}
	
	/// <summary>
	/// PlayList 는 GamePlayer 로 이루어진 배열이다.
	/// </summary>
	//---------------------------------------------------------------------
	static public _TEAM_ GetWinnerTeam( ArrayList PlayList, bool bGoalCheck )
	{
		int iRedTeamPoint = 0;
		int iBlueTeamPoint = 0;
		
		foreach ( GamePlayer play in PlayList )
		{
			// Players who quit, and when bGoalCheck is set those who have not reached the goal,
			// add nothing; players on neither team are not counted either.
			if ( play.m_eUserState == USER_STATE.STATE_QUIT ) {
				continue;
			}

            if (bGoalCheck == true && play.IsGoal_IN() == false)
            {
                continue;
            }
			
			if ( play.m_eTeam == _TEAM_.TEAM_BLUE )
			{
				iBlueTeamPoint += GetTeamGamePoint( play.CurRank );
			}
			else if ( play.m_eTeam == _TEAM_.TEAM_RED )
			{
				iRedTeamPoint += GetTeamGamePoint( play.CurRank );
			}
		}
		
		if ( iBlueTeamPoint > iRedTeamPoint )
		{
			return _TEAM_.TEAM_BLUE;
		}
		
		if ( iBlueTeamPoint < iRedTeamPoint )
		{
			return _TEAM_.TEAM_RED;
		}
		
		// On a tie the first list entry's team wins, even if that player was skipped above; an
		// empty list always ties at zero, so the list must not be empty. For example, Blue ranks 0
		// and 2 give 20 and Red ranks 1 and 3 give 16, so Blue wins.
		return ( PlayList[ 0 ] as GamePlayer ).m_eTeam;
	}
	
	/// <summary>
	/// MyPlayer 가 Local 플레이어
	/// </summary>
	//---------------------------------------------------------------------
	static public bool IsMyTeamWin( ArrayList PlayList, GamePlayer MyPlayer, bool bGoalCheck )
	{
		_TEAM_ WinTeam = Util.GetWinnerTeam( PlayList, bGoalCheck );
		
		return ( MyPlayer.m_eTeam == WinTeam ); 
	}
	
	//---------------------------------------------------------------------
	static public int GetTeamOrder( ArrayList PlayList, GamePlayer MyPlayer )
	{
		int iOrder = 0;
		foreach ( GamePlayer play in PlayList )
		{
			// Counts teammates with a lower rank number, so 0 means the best on the team; quit
			// players are counted too, and MyPlayer never counts itself.
			if ( play.m_eTeam == MyPlayer.m_eTeam && play.CurRank < MyPlayer.CurRank )
			{
				++ iOrder;
			}
		}
		return iOrder;
	}
	
	//---------------------------------------------------------------------
	static public string GetSavePath()
	{
		string rResultString = string.Empty;
		
		rResultString =  Application.dataPath;
		
		int iIndex = rResultString.LastIndexOf( "/" );
		// Default for other platforms, the editor included: the folder that holds the data folder.
		rResultString = rResultString.Substring( 0, iIndex );
		
		// windows pc
		if ( Application.platform == RuntimePlatform.WindowsPlayer )
		{
			// A relative path, so it resolves against the process working directory.
			rResultString = "./";
		}
		// ios phone - iphone, ipad
		else if ( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			string dirName = "/EFIPhone";
			dirName += ".app/Data";
			// Replace changes the path only when dataPath contains that exact segment; otherwise
			// dataPath is returned unchanged.
			rResultString = Application.dataPath.Replace( dirName, "/Documents" );
		}
		// os x (Contents)
		else if ( Application.platform == RuntimePlatform.OSXPlayer )
		{
			string appendDir = "/Contents";
			rResultString += appendDir;
		}
		// android
		else if ( Application.platform == RuntimePlatform.Android )
		{
			rResultString = Application.temporaryCachePath;
		}
		
		
		return rResultString;
	}

	//---------------------------------------------------------------------
	/// <summary>
	/// 클래스의 객체를 넘기면 모든 멤버 변수의 값을 리포팅
	/// </summary>
	static public void ReportObj( object Obj )
	{
		System.Type rType = Obj.GetType();
		// GetFields without flags returns the public fields only, static ones included.
		FieldInfo [] rFieldInfo = rType.GetFields();
		
		foreach ( FieldInfo rInfo in rFieldInfo )
		{
			object temp = rInfo.GetValue( Obj );
			ClientMain.DebugMsg(rInfo.Name + " : " + temp);
		}
	}

	static public uint GetUserUIDBySerial( byte[] btSerial )
	{
		string strTmp = NetMng.GetByteToString( btSerial );

		return GetUserUIDBySerial(strTmp);
	}

	static public uint GetUserUIDBySerial( string strSerial )
	{
		// The first three characters are dropped and the rest is parsed as an unsigned int:
		// "ABC12345" gives 12345; a three-character serial parses as empty and yields 0, and a
		// shorter one throws from Substring.
		string strSubSerial = strSerial.Substring( 3, strSerial.Length - 3 );
		uint uiTmp = 0;
		if ( false == UInt32.TryParse( strSubSerial, out uiTmp ) )
		{
			ClientMain.WarningMsg( "GetUserUIDBySerial Error" );
		}

		// A parse failure only logs a warning, so 0 is returned and callers cannot tell it apart
		// from a serial that really encodes 0.
		return uiTmp;
	}
	#endregion
}
