using UnityEngine;

//-----------------------------------------------
// 트랙 레벨에 놓인 컷씬 ("StartCutScene", "EndCutScene")
// 자식들(컷씬 카메라, 연출 오브젝트)은 컷씬이 진행되는 동안만 켜지고, 애니메이션이 있으면 재생한다.
// Util.PlayCutScene 에서 호출
//-----------------------------------------------
public class SceneEvent : MonoBehaviour
{
	public void StartSceneEvent()
	{
		SetActiveChildren( true );

		if ( animation != null ) {
			animation.Play();
		}
	}

	public void EndSceneEvent()
	{
		if ( animation != null ) {
			animation.Stop();
		}

		SetActiveChildren( false );
	}

	void SetActiveChildren( bool on )
	{
		int iChildCount = transform.GetChildCount();
		for ( int i = 0; i < iChildCount; ++i ) {
			Util.SetActive( transform.GetChild( i ), on );
		}
	}
}
