using UnityEngine;

public class ClientApp
{
	// Application.platform 을 그대로 캐스팅해서 쓴다. 값은 엔진의 RuntimePlatform 과 같아야 한다.
	public enum eClientPlatform
	{
		IPhonePlayer	= (int)RuntimePlatform.IPhonePlayer,
		AndroidPlayer	= (int)RuntimePlatform.Android,
		WindowsPlayer	= (int)RuntimePlatform.WindowsPlayer,
	}
}
