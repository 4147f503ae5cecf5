// Stand-in for the Metaps analytics plug-in (MetapsAnalyticsScript): the three tracking calls the
// game makes. Nothing is sent; each call is kept as one line of exactly what was passed, so it can
// be read back.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MetapsAnalyticsScript : MonoBehaviour
{
	static readonly List<string> s_tracked = new List<string>();

	/// <summary>The calls made so far, e.g. "purchase koban_1 120 JPY".</summary>
	public static List<string> Tracked
	{
		get { lock (s_tracked) { return new List<string>(s_tracked); } }
	}

	public static void TrackEvent(string category, string name, int value)
	{
		Track("event " + category + " " + name + " " + value);
	}

	public static void TrackPurchase(string productId, double price, string currencyCode)
	{
		Track("purchase " + productId + " " + price.ToString(CultureInfo.InvariantCulture) + " " + currencyCode);
	}

	public static void TrackSpend(string category, string name, int value)
	{
		Track("spend " + category + " " + name + " " + value);
	}

	static void Track(string line)
	{
		lock (s_tracked) { s_tracked.Add(line); }
	}
}
