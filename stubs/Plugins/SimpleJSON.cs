// Stand-in for SimpleJSON (the MIT-licensed JSON reader for Unity, namespace SimpleJSON): the node
// tree with the members the game calls. Parsing is done by System.Text.Json. Its enum
// JSONBinaryTag stays in the game's own SimpleJSON folder.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// One JSON value: an object (by key), an array (by index) or a plain value read as text.
	/// As in SimpleJSON, a missing key or index gives an empty node (Count 0, Value "") rather
	/// than null.
	/// </summary>
	public class JSONNode
	{
		readonly List<string> m_keys;
		readonly Dictionary<string, JSONNode> m_dict;
		readonly List<JSONNode> m_list;
		readonly string m_value;

		JSONNode(List<string> keys, Dictionary<string, JSONNode> dict, List<JSONNode> list, string value)
		{
			m_keys = keys;
			m_dict = dict;
			m_list = list;
			m_value = value;
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				if (m_dict != null && aKey != null && m_dict.TryGetValue(aKey, out node)) return node;
				return new JSONNode(null, null, null, null);
			}
		}

		/// <summary>
		/// An array element, or an object's value in key order.
		/// </summary>
		public JSONNode this[int aIndex]
		{
			get
			{
				if (m_list != null && aIndex >= 0 && aIndex < m_list.Count) return m_list[aIndex];
				if (m_keys != null && aIndex >= 0 && aIndex < m_keys.Count) return m_dict[m_keys[aIndex]];
				return new JSONNode(null, null, null, null);
			}
		}

		public int Count
		{
			get
			{
				if (m_list != null) return m_list.Count;
				if (m_keys != null) return m_keys.Count;
				return 0;
			}
		}

		/// <summary>
		/// Object keys in file order (none for arrays and values).
		/// </summary>
		public IEnumerable<string> Keys
		{
			get { return m_keys != null ? (IEnumerable<string>)m_keys : new string[0]; }
		}

		public string Value
		{
			get { return m_value ?? ""; }
		}

		public int AsInt
		{
			get { return (int)ToDouble(); }
		}

		public float AsFloat
		{
			get { return (float)ToDouble(); }
		}

		public bool AsBool
		{
			get
			{
				bool v;
				if (bool.TryParse(Value, out v)) return v;
				return !string.IsNullOrEmpty(Value);
			}
		}

		double ToDouble()
		{
			double v;
			if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
			return 0.0;
		}

		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
			{
				return From(doc.RootElement);
			}
		}

		static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				List<string> keys = new List<string>();
				Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					if (!dict.ContainsKey(p.Name)) keys.Add(p.Name);
					dict[p.Name] = From(p.Value);
				}
				return new JSONNode(keys, dict, null, null);
			case JsonValueKind.Array:
				List<JSONNode> list = new List<JSONNode>();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(From(item));
				return new JSONNode(null, null, list, null);
			case JsonValueKind.String:
				return new JSONNode(null, null, null, e.GetString());
			case JsonValueKind.Null:
			case JsonValueKind.Undefined:
				return new JSONNode(null, null, null, null);
			default:
				// numbers, true and false keep their text, as SimpleJSON does
				return new JSONNode(null, null, null, e.GetRawText());
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
