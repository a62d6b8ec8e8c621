/*
 * Calls Cancel on the AnimatedText when the bound bool is true; false is ignored.
 */
using UnityEngine;
using BrataRen.DataBinding.Core;

public class CancelAnimatedTextBinding : ComponentBinding<AnimatedText, bool>
{
	protected override void OnValueChanged(bool value)
	{
        if (value) {
            component.Cancel();
        }
	}
}
