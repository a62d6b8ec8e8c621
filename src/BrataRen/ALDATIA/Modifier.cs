/*
 * One step of a level-based stat rule: the level it applies from, an action name and a value,
 * printable for logs.
 */
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public struct Modifier
    {
        public int fromLevel;
        public string action;
        public float value;


        public override string ToString()
        {
            return "FromLevel: " + fromLevel + "; action: " + action + "; value: " + value;
        }
    }
}
