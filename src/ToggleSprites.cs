using System;
using UnityEngine;

/// <summary>
/// The on and off icons of a toggle button.
/// </summary>
[Serializable]
public class ToggleSprites {
	public Sprite onSprite;
	public Sprite offSprite;
}
