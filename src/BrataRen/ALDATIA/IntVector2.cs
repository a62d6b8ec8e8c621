using UnityEngine;

namespace BrataRen.ALDATIA
{
    public struct IntVector2
    {
        public int x;
        public int y;

        public IntVector2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Rounds each coordinate to the nearest int.
        /// </summary>
        public static explicit operator IntVector2(Vector2 v)
        {
            return new IntVector2(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y));
        }
    }
}
