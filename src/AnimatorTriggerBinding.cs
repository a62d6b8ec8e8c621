/*
 * Fires the Animator trigger whose name is the bound string value.
 */
using UnityEngine;
using BrataRen.DataBinding.Core;

public class AnimatorTriggerBinding : ComponentBinding<Animator, string>
{
	protected override void OnValueChanged(string value)
	{
		component.SetTrigger(value);
	}
}
