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
        /// Identity is the id alone. Equals casts its argument to UnitData, so comparing two
        /// SpellData values throws InvalidCastException.
        /// </summary>
        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return id.Equals(((UnitData)obj).id);
        }
    }
}
