/*
 * Sets only the x of the RectTransform's anchored position from a float, keeping its y.
 */
using UnityEngine;
using BrataRen.DataBinding.Core;

public class AnchoredPositionXBinding : ComponentBinding<RectTransform, float>
{
	protected override void OnValueChanged(float value)
	{
		component.anchoredPosition = new Vector3(value, component.anchoredPosition.y);
	}
}
