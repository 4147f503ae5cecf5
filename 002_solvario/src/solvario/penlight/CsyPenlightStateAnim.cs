/*
 * Loads penlight state animation rows from CSV text into a list kept index-aligned with a list of
 * the raw State column strings. Lookups by state, name or ID scan linearly and return the first
 * match, or null if none matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using solvario.penlight;
namespace solvario.penlight {
public class CsyPenlightStateAnim {
	protected const int MAX_RESOURCE 				= 4;
	public const string PATH_PENLIGHT_STATE_ANIM_TABLE 	= "Data/penlight_state_anim";
	protected static bool s_initialized;
	protected static List<CsyPenlightStateAnim> s_listPenlightStateAnim;
	protected static List<string> s_listPenlightStateName;

	// インスタンスメンバ
	public int ID { get; set; }
	public BelvevexGUIPenlight.eState State { get; set; }
	public string[] Resource { get; set; }
	public BelvevexGUIPenlight.eState ReleaseState { get; set; }
	public BelvevexGUIPenlight.eState NextState { get; set; }
	public bool NoCancel { get; set; }

	static CsyPenlightStateAnim() {
		// Init only sets the flag; the lists stay null until SetStateAnimTable runs.
		Init();
	}
	public static void Init() {
		if(s_initialized) {
			return;
		}
		
		s_initialized = true;
	}
	public static void SetStateAnimTable(string table) {
		// Each call replaces both lists, so rows from an earlier table are dropped.
		s_listPenlightStateAnim = new List<CsyPenlightStateAnim>();
		s_listPenlightStateName = new List<string>();
		BelvevexCSVObject csv = BelvevexCSVParser.Parse(table);
		for(int i = 0; i < csv.Entry.Count; i++) {
			CsyPenlightStateAnim obj = Deserialize(csv.Entry[i]);
			s_listPenlightStateAnim.Add(obj);
			// Name i always belongs to row i, and lookup by name depends on this alignment.
			s_listPenlightStateName.Add(csv.Entry[i].GetString("State"));
		}
	}
	public static CsyPenlightStateAnim GetPenlightStateAnim(BelvevexGUIPenlight.eState state) {
		for(int i = 0; i < s_listPenlightStateAnim.Count; i++) {
			if(s_listPenlightStateAnim[i].State == state) {
				return s_listPenlightStateAnim[i];
			}
		}
		return null;
	}
	public static CsyPenlightStateAnim GetPenlightStateAnim(string stateName) {
		for(int i = 0; i < s_listPenlightStateAnim.Count; i++) {
			// The comparison against the raw column text is exact and case-sensitive; null names
			// are skipped.
			if(s_listPenlightStateName[i] != null && s_listPenlightStateName[i].Equals(stateName)) {
				return s_listPenlightStateAnim[i];
			}
		}
		return null;
	}
	public static CsyPenlightStateAnim GetPenlightStateAnim(int id) {
		for(int i = 0; i < s_listPenlightStateAnim.Count; i++) {
			if(s_listPenlightStateAnim[i].ID == id) {
				return s_listPenlightStateAnim[i];
			}
		}
		return null;
	}
	public static CsyPenlightStateAnim Deserialize(BelvevexCSVEntry entry) {
		CsyPenlightStateAnim obj = entry.Deserialize<CsyPenlightStateAnim>();
		// Resource always holds four entries, read from Resource_0 to Resource_3.
		obj.Resource = new string[MAX_RESOURCE];
		for(int i = 0; i < MAX_RESOURCE; i++) {
			obj.Resource[i] = entry.GetString("Resource_"+i);
		}
		return obj;
	}
}
}
