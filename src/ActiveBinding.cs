/*
 * Toggles the active state of the RectTransform's first child to match the bound bool.
 */
using UnityEngine;
using BrataRen.DataBinding.Core;

public class ActiveBinding : ComponentBinding<RectTransform, bool>
{
	protected override void OnValueChanged(bool value)
	{
		component.transform.GetChild(0).gameObject.SetActive(value);
	}
}
