/*
 * Holds one spell's unlock state, cost, power level and cost multiplier.
 */
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public struct SpellData
    {
        public string id;
        public bool isUnlock;
        public int cost;
        public int powerLevel;
        public float costMultiplier;


        /// <summary>
        /// Identity is the id alone.
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        /// <summary>
        /// A spell with id "a" and cost 10 equals one with id "a" and cost 20, so a HashSet keeps
        /// only the first one added.
        /// </summary>
        public override bool Equals(object obj)
        {
            return id.Equals(((SpellData)obj).id);
        }
    }
}
