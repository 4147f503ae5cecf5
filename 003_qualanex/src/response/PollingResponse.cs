/*
 * Polling reply that carries only a success flag, which defaults to true.
 */
using System;

namespace qualanex.response
{
	[Serializable]
	public class PollingResponse
	{
		public bool success = true;
	}
}
