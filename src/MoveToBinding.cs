/*
 * Tweens the RectTransform to the bound Vector3 over half a second, ignoring Time.timeScale.
 */
using UnityEngine;
using BrataRen.DataBinding.Core;

public class MoveToBinding : ComponentBinding<RectTransform, Vector3>
{
	protected override void OnValueChanged(Vector3 value)
	{
        LeanTween.move(component, value, 0.5f).setIgnoreTimeScale(true);
	}
}
