using System;
using UnityEngine;

namespace prironor.utility {
	/// <summary>
	/// Opens the device's mail app with a new message through a mailto: URL.
	/// </summary>
	public static class BelvevexMail {
		public static void OpenMail(string to, string subject, string body) {
			OpenMail(new string[] { to }, subject, body);
		}

		public static void OpenMail(string[] to, string subject, string body) {
			Application.OpenURL("mailto:" + string.Join(",", to)
				+ "?subject=" + Uri.EscapeDataString(subject)
				+ "&body=" + Uri.EscapeDataString(body));
		}
	}
}
