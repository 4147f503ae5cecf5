/*
 * Per-user record of one owned card voice and its creation time.
 */
using System;

namespace qualanex.entity
{
	public class UserCardVoice
	{
		
		public long id;
		public long userId;
		public int cardVoiceId;
		public DateTime createDate;
	}
}
