/*
 * Holds penlight command definitions loaded from CSV text into static tables. SetCommandTable
 * builds an ID-to-command-type map, an ID-to-object map, and a list copy used for searching by
 * command type. Each row's state names are resolved through CsyPenlightStateAnim, so the state
 * animation table must be loaded first. Term drops the two maps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using solvario.penlight;
namespace solvario.penlight {
public class CsyPenlightCommand {
	public const string PATH_PENLIGHT_COMMAND_TABLE 	= "Data/penlight_command";
	public const string PENLIGHT_ID_HEADER 			= "ID";
	public const string PENLIGHT_COMMAND_HEADER 	= "Command";
	public const int  MAX_STATE				= 4;		//Penlightのstate別に管理できる数
	
	public static bool s_initialized;
	public static Dictionary<int, CsyPenlightCommand> s_dictCommand;
	public static Dictionary<int, BelvevexGUIPenlight.eCommand> s_dictCommandType;
	public static List<CsyPenlightCommand> s_listCommand;

	// インスタンスメンバ
	public int ID { get; protected set; }
	public BelvevexGUIPenlight.eCommand Command { get; protected set; }
	public BelvevexGUIPenlight.eState[] State { get; protected set; }
	public int[] StateId { get; protected set; }
	public string CommandName { get; protected set; }

	static CsyPenlightCommand() {
		Init();
	}
	public static void Init() {
		if(s_initialized) {
			return;
		}
		
		s_initialized = true;
	}
	public static void Term() {
		// Term nulls both maps, so lookups by ID need SetCommandTable to run again; s_listCommand
		// is left as it was.
		s_dictCommand.Clear();
		s_dictCommand = null;
		s_dictCommandType.Clear();
		s_dictCommandType = null;
		s_initialized = false;
	}
	public static void SetCommandTable(string table) {
		s_dictCommandType = BelvevexCSVParser.ParseToDict<BelvevexGUIPenlight.eCommand>(table, PENLIGHT_ID_HEADER, PENLIGHT_COMMAND_HEADER);
		
		BelvevexCSVObject csv = BelvevexCSVParser.Parse(table);
		s_dictCommand = new Dictionary<int, CsyPenlightCommand>();
		for(int i = 0; i < csv.Entry.Count; i++) {
			CsyPenlightCommand obj = Deserialize(csv.Entry[i]);
			// Dictionary.Add throws on a duplicate ID, so IDs in the table must be unique.
			s_dictCommand.Add(obj.ID, obj);
		}
		s_listCommand = s_dictCommand.Values.ToList();
	}
	public static CsyPenlightCommand GetPenlightCommand(BelvevexGUIPenlight.eCommand cmd) {
		// A linear search that returns the first row with that command; a miss logs a warning and
		// returns null.
		for(int i = 0; i < s_listCommand.Count; i++) {
			if(s_listCommand[i].Command == cmd) {
				return s_listCommand[i];
			}
		}
		Debug.LogWarning(cmd+"not defined in "+PATH_PENLIGHT_COMMAND_TABLE);
		return null;
	}
	public static CsyPenlightCommand GetPenlightCommand(int id) {
		CsyPenlightCommand res = null;
		s_dictCommand.TryGetValue(id, out res);
		return res;
	}
	public static BelvevexGUIPenlight.eCommand GetCommand(int id) {
		BelvevexGUIPenlight.eCommand res = BelvevexGUIPenlight.eCommand.NONE;
		if(s_dictCommandType.TryGetValue(id, out res)) {
			return res;
		}
		// A missing ID returns NONE, and ID 0 is not logged.
		if(id != 0) {
			Debug.Log("Command id not found : "+id);
		}
		return res;
	}
	public static CsyPenlightCommand Deserialize(BelvevexCSVEntry entry) {
		CsyPenlightCommand obj = entry.Deserialize<CsyPenlightCommand>();
		obj.CommandName = entry.GetString(PENLIGHT_COMMAND_HEADER);
		obj.State = new BelvevexGUIPenlight.eState[MAX_STATE];
		obj.StateId = new int[MAX_STATE];
		for(int i = 0; i < MAX_STATE; i++) {
			obj.State[i] = entry.GetValue<BelvevexGUIPenlight.eState>("State_"+i);
			string stateName = entry.GetString("State_"+i);
			// Empty or absent State columns leave StateId at 0; a non-empty name must match a
			// State in the animation table.
			if(stateName != null && stateName.Length > 0) {
				CsyPenlightStateAnim anim = CsyPenlightStateAnim.GetPenlightStateAnim(stateName);
				obj.StateId[i] = anim.ID;
			}
		}
		return obj;
	}
}
}
