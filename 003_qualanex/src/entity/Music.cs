/*
 * Holds one music record with its musicItemList, tempo bounds, credits and an availability window.
 */
using System;
using System.Collections.Generic;

namespace qualanex.entity {
    [System.Serializable]
	public class Music {

        /// <summary>
        /// Stays null until assigned, because nothing here creates the list.
        /// </summary>
        public List<MusicItem> musicItemList;

        public int id;

		public int orderNo;
		
		public string name;

        public int bpmMax;

		public int bpmMin;
		
		public string artist;
		
		public string music;
		
		public string songwriter;
		
		public int masterResourceId;
		
		public DateTime startDate;
		
		public DateTime endDate;
		
		public bool enabled;
    }
}
