/*
 * Copies a bound Color straight onto the Image's color, replacing any previous tint.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.DataBinding.Core;

namespace BrataRen.ALDATIA
{
	public class ImageColorBinding : ComponentBinding<Image, Color>
	{
		protected override void OnValueChanged(Color newValue)
		{
            component.color = newValue;
		}
	}
}
