/*
 * Reports an item use: a success flag, maxCp and notRecover condition flags, the affected user
 * items and a quantity.
 */
using System;
using System.Collections.Generic;
using qualanex.entity;

namespace qualanex.response
{
	[Serializable]
	public class ItemResponse
	{
		public bool success = true;

		public bool maxCp;

		public bool notRecover;

		public List<UserItem> targetUserItemList;

		public long targetItemQuantity;
	}
}
