/*
 * Returns an inquiry outcome as a success flag and a history id.
 */
using System;

namespace qualanex.response
{
	[Serializable]
	public class InquiryResponse
	{
		public bool success = true;

		public long historyInquiryId;
	}
}
