/*
 * Loads sprites by resource path, logging a warning each time, and shows them on an Image; a null
 * sprite hides the Image by making it fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.DataBinding.Core;

public class CustomSpriteBinding : ComponentBinding<Image, Sprite>
{
	override protected Sprite LoadResource(string path) {
        Debug.LogWarning("Attempting to load sprite from path: " + path);
        return Resources.Load<Sprite>(path);
	}

	protected override void OnValueChanged(Sprite value)
	{
		if (value == null) {
            component.color = new Color(0f, 0f, 0f, 0f);
        } else {
            // Resets to opaque white so that a sprite set after a null value is visible again.
            component.color = new Color(1f, 1f, 1f, 1f);
            component.sprite = value;
        }
	}
}
