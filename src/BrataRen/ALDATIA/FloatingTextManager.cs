using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Short-lived texts over the field, such as the wall damage and the enemy warning.
    /// </summary>
    public static class FloatingTextManager
    {
        /// <summary>
        /// Shows text at position, floats it up by rise over duration seconds, then destroys it.
        /// </summary>
        public static void CreateFloatingText(string text, Vector3 position, float duration, int fontSize, float rise, Vector2 size, Color color, int sortingOrder, TextAnchor alignment)
        {
            GameObject go = new GameObject("FloatingText");
            go.transform.position = position;

            Text label = go.AddComponent<Text>();
            label.text = text;
            label.fontSize = fontSize;
            label.color = color;
            label.alignment = alignment;

            LeanTween.moveY(go, position.y + rise, duration);
            LeanTween.delayedCall(duration, () => Object.Destroy(go));
        }
    }
}
