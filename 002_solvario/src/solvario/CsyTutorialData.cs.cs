/*
 * Builds a lookup of tutorial entries keyed by ID from CSV text. Each row supplies the message,
 * window position and size, and an advance-method label. The label is mapped onto eAdvMethod, and
 * literal "\n" sequences in messages become real line breaks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace solvario
{
	public class CsyTutorialData {
	    public int ID { get; private set; }
	    public string Name { get; private set; }
	    public string Message { get; private set; }
	    public eAdvMethod AdvMethod {get; private set;}
	    public string AdvMethodName { get; private set; }
	    public Vector3 WindowPos { get; private set; }
	    /// <summary>
	    /// Filled from a Vector3 column, so the implicit Vector3-to-Vector2 conversion drops the z
	    /// component.
	    /// </summary>
	    public Vector2 WindowSize { get; set; }
	    
	    public static Dictionary<int, CsyTutorialData> ParseToDict(string csvString)
	    {
	        Dictionary<int, CsyTutorialData> dict = new Dictionary<int, CsyTutorialData>();
	
	        BelvevexCSVObject csv = BelvevexCSVParser.Parse(csvString);
	
	        for (int i = 0; i < csv.Entry.Count; ++i)
	        {
	            CsyTutorialData data = new CsyTutorialData();
	
	            data.ID = csv.Entry[i].GetInt("ID");
	            data.Name = csv.Entry[i].GetString("Name");
	            data.Message = csv.Entry[i].GetString("Message");
	            data.AdvMethodName = csv.Entry[i].GetString("AdvMethodName");
	            data.WindowPos = csv.Entry[i].GetValue<Vector3>("WindowPos");
	            data.WindowSize = csv.Entry[i].GetValue<Vector3>("WindowSize");
	
	            // Turns the two-character sequence backslash-n from the CSV into the platform
	            // newline.
	            data.Message = data.Message.Replace(@"\n", System.Environment.NewLine);
	                
	            // The three Japanese labels map to TOUCH, AUTO and SELECT; any other label leaves
	            // AdvMethod at the enum's default value.
	            switch(data.AdvMethodName)
	            {
	            	case "タッチ":
	            	{
	            		data.AdvMethod = eAdvMethod.TOUCH;
	            		break;
	            	}
	            	case "自動":
	            	{
	            		data.AdvMethod = eAdvMethod.AUTO;
	            		break;
	            	}
	            	case "選択":
	            	{
	            		data.AdvMethod = eAdvMethod.SELECT;
	            		break;
	            	}
	            	default:
	            	{
	            		break;
	            	}
	            }
	            
	            // With duplicate IDs the first row wins; later rows are logged and skipped.
	            if (dict.ContainsKey(data.ID))
	            {
	                Debug.Log("Dict already contains: " + data.ID);
	                continue;
	            }
	
	            dict.Add(data.ID, data);
	        }
	
	        return dict;
	    }
	}
}
