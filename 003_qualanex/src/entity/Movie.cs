/*
 * Holds one movie record as public fields, with int constants for the free and purchase types and
 * three element values. Nothing in the class ties those constants to the type or element fields,
 * so those fields accept any int.
 */
using System;

namespace qualanex.entity {
	[System.Serializable]
	public class Movie {

		public const int TYPE_FREE = 0;
		
		public const int TYPE_PURCHASE = 1;
		
		public const int ELEMENT_MISOKATSU = 0;
		
		public const int ELEMENT_TEBASAKI = 1;
		
		public const int ELEMENT_EBIFURAI = 2;

		public int id;

		public int type;
		
		public int orderNo;
		
		public int musicId;
		
		public string name;
		
		public int element;
		
		public string summary;
		
		public int livePlaceId;
		
		public int cameraId;
		
		public long shortTime;
		
		public int fadeTime;
		
		public int shortFadeTime;
		
		public string movieFileName;
		
		public string musicFileName;
		
		public string wordsFileName;
		
		public int goldPrice;
		
		public int avatarMemberEx;

		public int masterResourceId;
		
		/// <summary>
		/// Any DateTime field left unset holds DateTime.MinValue, the struct's default.
		/// </summary>
		public DateTime startDate;
		
		public DateTime endDate;
		
		public DateTime specialViewStartDate;
		
		public DateTime specialViewEndDate;
		
		public DateTime newViewStartDate;
		
		public DateTime newViewEndDate;
		
		public DateTime limitedViewStartDate;
		
		public DateTime limitedViewEndDate;
		
		public bool enabled;
	}
}
