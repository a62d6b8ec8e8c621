using UnityEngine;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// A bar drawn by the SpriteRenderer on the same object; fill (0 to 1) scales its width.
    /// </summary>
    public class FilledSpriteRenderer : MonoBehaviour
    {
        private float _fill = 1f;
        private float fullWidth = -1f;

        public float fill
        {
            get { return _fill; }
            set
            {
                // The width at the first fill is taken as the full bar.
                if (fullWidth < 0f)
                {
                    fullWidth = transform.localScale.x;
                }
                _fill = Mathf.Clamp01(value);
                transform.localScale = new Vector3(fullWidth * _fill, transform.localScale.y, transform.localScale.z);
            }
        }
    }
}
