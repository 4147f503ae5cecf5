/*
 * Note record filled from song JSON; its penlight command and color are looked up from its
 * Penlight and Type values.
 */
using UnityEngine;
using System;

public class CsyNoteData
{
    protected int m_colorId;

    public CsyNoteData ()
    {
    }

    public int CallId { get; set; }
    public float CallTime { get; set; }
    public int Type { get; set; }
    public int Time { get; set; }
    public int Lane { get; set;}
	public int Penlight { get; set; }
    public bool NoCancel { get; set; }
    public float Speed { get; set; }

	public solvario.penlight.BelvevexGUIPenlight.eCommand PenlightCommand {
		get { 
            return solvario.penlight.CsyPenlightCommand.GetCommand( Penlight );
		}
	}

    public bool Parsed { get; set;}

    /// <summary>
    /// Taken lazily from the note type when unset. Because 0 counts as unset, a stored or looked-up
    /// 0 repeats the lookup on every read.
    /// </summary>
    public int ColorId {
        get { 
            if ( m_colorId == 0 ){
                m_colorId = CsyNoteType.GetType ( Type ).ColorId;
            }
            return m_colorId;
        }

        set { m_colorId = value; }
    }
}
