/*
 * Per-user record of one movie with its creation and action times.
 */
namespace qualanex.entity
{
	using System;

	/// <summary>
	/// 再生ムービー
	/// </summary>
	public class UserMovie
	{
		public long id;
		public long userId;
		public int movieId;
		public DateTime createDate;
		public DateTime actionDate;
	}
}
