// A plain stand-in for the Unity engine: the iPhone APIs, with no device behind them.
namespace UnityEngine
{
	public enum iPhoneMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnTouch = 2,
		Hidden = 3
	}

	public enum iPhoneMovieScalingMode
	{
		None = 0,
		AspectFit = 1,
		AspectFill = 2,
		Fill = 3
	}

	public class iPhoneSettings
	{
		public static bool screenCanDarken = true;
	}

	public class iPhoneKeyboard
	{
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeRight = true;
	}

	public class iPhoneUtils
	{
		// No screen to play on: the movie plays as nothing and the call returns at once.
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode)
		{
		}

		// No device to shake.
		public static void Vibrate()
		{
		}
	}
}
