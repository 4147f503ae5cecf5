/*
 * Contract for UI elements that expose settable color, scale and position.
 */
using UnityEngine;

namespace prironor.ui
{
	public interface ImtUIElement
	{
		Color Color { get; set; }
		Vector3 Scale { get; set; }
		Vector3 Position { get; set; }
	}
}
