/*
 * Holds shared game constants and converts between frames, seconds and milliseconds at a fixed 30
 * frames per second.
 */
using System;

public class CssSmileShooter
{
	// Base
	public const int FRAME_RATE = 30;
	/// <summary>
	/// Windows narrow as the rating rises: 6 frames is 200 ms at 30 fps, while 2 frames is about
	/// 66.7 ms.
	/// </summary>
	public const int FRAME_RANGE_GOOD = 6;
	public const int FRAME_RANGE_GREAT = 4;
	public const int FRAME_RANGE_PERFECT = 2;
	
	// Scene
	public const string SCENE_NAME_GAME = "ShooterGameScene";
	
	// Const
	public const string PACKAGE_NAME = "com.elvilor.smileshooter";
	public const string PATH_ANDROID_RESOURCE = "android.resource://";
	public const string PATH_ANDROID_RAW = "/raw/";

	// Func
	public static float FramesToSecs(float frames)
	{
		return (frames / FRAME_RATE);
	}
	
	public static float FramesToMs(float frames)
	{
		return ((frames / FRAME_RATE) * 1000f);
	}

	/// <summary>
	/// 100 ms gives 0.1 * 30 = 3 frames, and fractional results are not rounded.
	/// </summary>
	public static float MsToFrames(float ms)
	{
		return ((ms / 1000f) * FRAME_RATE);
	}
	
}
