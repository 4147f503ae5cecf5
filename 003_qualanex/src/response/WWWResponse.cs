/*
 * Generic serializable envelope: success flag, message, a payload of type T, and UpdateData for
 * state changes.
 */
using qualanex.response.common;
using System;

namespace qualanex.response
{
	[Serializable]
	public class WWWResponse<T>
	{
		private const long serialVersionUID = 1L;

		public bool success;

		public string message;

		public T resObject;

		public UpdateData updateData;
	}
}
