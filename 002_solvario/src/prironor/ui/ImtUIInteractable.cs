/*
 * Touchable UI contract: a hitbox, transform and plane locate touches, and down, hold and hover
 * callbacks receive relative positions.
 */
using UnityEngine;

namespace prironor.ui
{
	public interface ImtUIInteractable
	{
		Rect Hitbox { get; }
		Transform Transform { get; }
		Plane Plane { get; }
		bool Active { get; }
		bool Enabled { get; set; }	
		
		void OnTouchDown(UITouch touch, Vector3 vecPosRel);
		void OnTouchHold(UITouch touch, Vector3 vecPosRel);
		void OnTouchHover(UITouch touch, Vector3 vecPosRel);
		
		bool HitTest(Vector2 vecRelPos);
	}
}
