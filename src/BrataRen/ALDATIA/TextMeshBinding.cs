/*
 * Writes each new bound string straight into a TextMeshPro UI text.
 */
using TMPro;
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public class TextMeshBinding : ComponentBinding<TextMeshProUGUI, string>
    {
        protected override void OnValueChanged(string newValue)
        {
            component.text = newValue;
        }
    }
}
