/*
 * Forwards a bound int to SetInt on the AnimatedText component.
 */
using UnityEngine;
using BrataRen.DataBinding.Core;

public class AnimatedTextBinding : ComponentBinding<AnimatedText, int>
{
	protected override void OnValueChanged(int value)
	{
		component.SetInt(value);
	}
}
