/*
 * Defines four shared rating instances, each pairing a rating kind with a numeric ID and a frame
 * window taken from CssSmileShooter constants. The static constructor fills them in before first
 * use. Miss gets no window, so its FrameRange stays 0.
 */
using System;

public class CssNoteRating
{
	public enum eType
	{
		MISS,
		GOOD,
		GREAT,
		PERFECT
	}
	
	public static CssNoteRating Miss = new CssNoteRating();
	public static CssNoteRating Good = new CssNoteRating();
	public static CssNoteRating Great = new CssNoteRating();
	public static CssNoteRating Perfect = new CssNoteRating();

	static CssNoteRating()
	{
		Miss.Type = eType.MISS;
		Miss.ID = 0;
		
		Good.Type = eType.GOOD;
		Good.FrameRange = CssSmileShooter.FRAME_RANGE_GOOD;
		Good.ID = 1;
		
		Great.Type = eType.GREAT;
		Great.FrameRange = CssSmileShooter.FRAME_RANGE_GREAT;
		Great.ID = 2;
		
		Perfect.Type = eType.PERFECT;
		Perfect.FrameRange = CssSmileShooter.FRAME_RANGE_PERFECT;
		Perfect.ID = 3;
	}

	public int FrameRange
	{
		get;
		protected set;
	}

	/// <summary>
	/// IDs run 0 to 3 in eType order, and CssSpriteNote.SetRating uses them as indexes into its
	/// sprite array, so that array needs an entry for each rating.
	/// </summary>
	public int ID
	{
		get;
		protected set;
	}
	
	public eType Type
	{
		get;
		protected set;
	}
}
