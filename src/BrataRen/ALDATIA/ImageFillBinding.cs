/*
 * Writes a bound float to the Image's fillAmount, which Unity clamps to the 0 to 1 range.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.DataBinding.Core;

namespace BrataRen.ALDATIA
{
	public class ImageFillBinding : ComponentBinding<Image, float>
	{
		protected override void OnValueChanged(float newValue)
		{
            component.fillAmount = newValue;
		}
	}
}
