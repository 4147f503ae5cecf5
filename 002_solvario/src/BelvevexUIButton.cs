using UnityEngine;


using prironor.ui;

/// <summary>
/// Adds no behaviour of its own beyond BelvevexUIButtonAdvanced and requires a RectTransform.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class BelvevexUIButton : BelvevexUIButtonAdvanced
{
	
}
