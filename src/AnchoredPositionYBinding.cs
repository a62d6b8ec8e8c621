/*
 * Sets only the y of the RectTransform's anchored position from a float, keeping its x.
 */
using UnityEngine;
using BrataRen.DataBinding.Core;

public class AnchoredPositionYBinding : ComponentBinding<RectTransform, float>
{
	protected override void OnValueChanged(float value)
	{
		component.anchoredPosition = new Vector3(component.anchoredPosition.x, value);
	}
}
