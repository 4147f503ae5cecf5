/*
 * Chart data for one song: tempo entries, notes and color spans, built from JSON by Parse. Parse
 * and CalcColorIds both fill ColorIds with the distinct note color ids in the order they first
 * appear.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class CsySongData {

	protected int m_noteRatingCount = 0;

	public CsySongData ()
	{
		BPMData = new List<CsyBpmData>();
		NoteData = new List<CsyNoteData>();
		ColorData = new List<CsyColorData>(128);
		ColorIds = new List<int>( 8 );
	}

	[BelvevexJSONHeaderAttribute("Notes")]
	virtual public List<CsyNoteData> NoteData { get; set; }

	[BelvevexJSONHeaderAttribute("Bpm")]
	virtual public List<CsyBpmData> BPMData { get; set; }

	public int DefaultCallTime { get; set; }
	public int DefaultSetCallTime { get; set; }

	virtual public List<CsyColorData> ColorData { get; set; }

	virtual public int BpmCount { get { return BPMData.Count; } }
	virtual public int NoteCount { get { return NoteData.Count; } }

	virtual public List<int> ColorIds { get; protected set; }

	/// <summary>
	/// Rebuilds ColorIds from notes up to shortTime, stopping at the first later note, so the cut
	/// relies on notes being in time order; a shortTime of 0 or less scans all notes. For example,
	/// notes at 1000, 3000 and 6000 with colors 2, 5 and 7 and a shortTime of 5000 give [2, 5]. The
	/// list returned is the ColorIds instance itself.
	/// </summary>
	public List<int> CalcColorIds ( int shortTime ){

		ColorIds.Clear();
		for ( int i = 0; i < NoteData.Count; i++ ){
			if ( shortTime > 0 && NoteData[i].Time > shortTime ){
				break;
			}
			if ( ColorIds.Contains( NoteData[ i ].ColorId ) == false ){
				ColorIds.Add ( NoteData[ i ].ColorId );
			}
		}
		return ColorIds;
	}

	/// <summary>
	/// Reads the top-level object with BelvevexJSONParser, then parses the same text again with
	/// SimpleJSON and appends each Bpm and Notes element as its own object. ColorIds is collected
	/// while notes are added, using each note's ColorId, which may look up its note type.
	/// </summary>
	public static CsySongData Parse ( string json )
	{
		CsySongData songData = BelvevexJSONParser.ParseToObj<CsySongData>( json );

		JSONNode content = SimpleJSON.JSONNode.Parse(json);

		JSONNode bpmJsonNodes = content["Bpm"];
		for  (int i = 0; i < bpmJsonNodes.Count; i++){
			CsyBpmData bpmData = BelvevexJSONParser.ParseToObj<CsyBpmData>( bpmJsonNodes[ i ] );
			songData.BPMData.Add ( bpmData );
		}

		songData.ColorIds.Clear();
		JSONNode noteJsonNodes = content["Notes"];
		for (int i = 0; i < noteJsonNodes.Count; i++)
		{
			CsyNoteData noteData = BelvevexJSONParser.ParseToObj<CsyNoteData> ( noteJsonNodes[i] );
			songData.NoteData.Add ( noteData );

			if ( songData.ColorIds.Contains ( noteData.ColorId ) == false ){
				songData.ColorIds.Add ( noteData.ColorId );
			}
		}

		return songData;
	}

}
