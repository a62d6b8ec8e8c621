/*
 * Enables or disables the Image component itself, not its GameObject, from a bound bool.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.DataBinding.Core;

namespace AssemblyCSharp {
    public class ImageActiveBinding : ComponentBinding<Image, bool>
    {
        protected override void OnValueChanged(bool newValue)
        {
            component.enabled = newValue;
        }
    }
}
