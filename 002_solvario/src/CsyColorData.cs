/*
 * Describes a timed color span on one lane, with its play state and the sprites drawn for it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CsyColorData
{
	public enum eState
	{
		NONE = 0,
		PLAYING,
		ACTIVE,
		DONE
	}

	public int TimeStart;
	public int TimeEnd;
	public int Lane;
	public int ColorId;

	public CsyColorData ()
	{
		ColorSpriteList = new List<CsyColorSprite>();
	}

	public eState State { get; set; }
	

	public List<CsyColorSprite> ColorSpriteList { get; set; }

	/// <summary>
	/// Subtracts as ints and then converts to float, so TimeStart 1000 and TimeEnd 1200 give 200.0.
	/// </summary>
	public float TimeDelta { get { return TimeEnd - TimeStart; } }
}
