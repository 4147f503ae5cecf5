/*
 * Serializable reply to a review entry, holding one of the ENTRY_RESULT_* codes.
 */
using System;

namespace qualanex.response
{
	[Serializable]
	public class ReviewResponse
	{
		/// <summary>
		/// With no initializer this is 0, matching an unset entryResult.
		/// </summary>
		public static int ENTRY_RESULT_OK;

		public static int ENTRY_RESULT_OVERLAP = 1;

		public static int ENTRY_RESULT_NOT_ACTIVE = 2;

		public static int ENTRY_RESULT_NOT_REWARD = 3;

		public int entryResult;
	}
}
