/*
 * Reports account setup: success, rejection flags such as ngword, invalidInviteCode or noParam,
 * and the user id, password and codes returned.
 */
using System;

namespace qualanex.response
{
	[Serializable]
	public class SetupResponse
	{
		public bool success = true;

		public bool ngword;

		public bool invalidInviteCode;

		public long userId;

		public string password;

		public string userCode;

		public string friendCode;

		public bool notMatchPush;

		public bool noParam;
	}
}
