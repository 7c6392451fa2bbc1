using System;

public class Define
{
	// 홈 화면에 표시되는 게임 버전
	public static string GetVersion()
	{
		return "Ver " + ClientMain.GAME_VERSION.ToString();
	}
}

// 프로레이스 메달 종류 (금, 은, 동 : 순위 0 ~ 2)
public enum _PRO_RACE_MEDEL_TYPE_
{
	/// <summary>
	/// Three medal kinds, one per finishing rank 0 to 2.
	/// </summary>
	PRMT_NUM = 3,
}
