/*
 * Adds an array Contains extension that uses Array.IndexOf's default equality check.
 */
using System;

namespace BrataRen.ALDATIA
{
    public static class ArrayExtensions
    {
        public static bool Contains<T>(this T[] array, T val)
        {
            return Array.IndexOf(array, val) >= 0;
        }
    }
}
