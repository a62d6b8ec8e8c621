/*
 * Three bindings push a bound value onto a Unity component whenever it changes: a float moves a
 * RectTransform along x, a float sets a uniform Transform scale, and a Color tints a UI Text.
 */
using BrataRen.ALDATIA;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PositionBinding : ComponentBinding<RectTransform, float>
{
    protected override void OnValueChanged(float value)
    {
        // Only x is replaced; y and z are read back so the vertical and depth offsets stay put.
        component.localPosition = new Vector3(value, component.localPosition.y, component.localPosition.z);
    }
}

public class ScaleBinding : ComponentBinding<Transform, float>
{
    protected override void OnValueChanged(float value)
    {
        // A value of 2 gives scale (2, 2, 2); 0 collapses the object.
        component.localScale = Vector3.one * value;
    }
}

public class TextColorBinding : ComponentBinding<Text, Color>
{
    protected override void OnValueChanged(Color value)
    {
        component.color = value;
    }
}
