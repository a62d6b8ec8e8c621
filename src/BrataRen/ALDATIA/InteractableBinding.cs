/*
 * Drives a Button's interactable flag from a bound bool; XOR with invertValue flips it when set,
 * so true becomes false.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.DataBinding.Core;

namespace BrataRen.ALDATIA
{
	public class InteractableBinding : ComponentBinding<Button, bool>
	{
		public bool invertValue;

		protected override void OnValueChanged(bool newValue)
		{
            component.interactable = newValue ^ invertValue;
		}
	}
}
