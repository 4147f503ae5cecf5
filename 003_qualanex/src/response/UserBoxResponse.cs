/*
 * Returns the user's box list with a success flag, default true, plus refusal flags such as noData
 * or expire and a cannotOpenCount.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response
{
	[Serializable]
	public class UserBoxResponse
	{
		private const long serialVersionUID = 1L;

		public bool success = true;

		public List<UserBox> userBoxList;

		public bool noData;

		public bool expire;

		public bool StoryNoOver;

		public bool maxInventorySize;

		public int cannotOpenCount;
	}
}
