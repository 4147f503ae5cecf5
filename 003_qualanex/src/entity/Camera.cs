/*
 * Plain data naming one camera, with its order and avatar member id.
 */
using System;

namespace qualanex.entity{
	[Serializable]	
	public class Camera
	{
		public int id;
		public int orderNo;
		public string name;
		public int avatarMemberId;
	}
}
