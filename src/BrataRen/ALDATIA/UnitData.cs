/*
 * Describes a unit's stats and prefab, with equality and hashing based only on id.
 */
using System;
using Newtonsoft.Json;

namespace BrataRen.ALDATIA
{
    public struct UnitData 
    {
        public string       id;
        public float        speed;
        public UnitType     type;
        public int          damage;
        public int          damageGainPerLevel;
        public int          powerLevel;
        public string       prefab;

        public override int GetHashCode()
        {
            return id.GetHashCode ();
        }

        /// <summary>
        /// Expects obj to be a UnitData; the cast throws for any other type.
        /// </summary>
        public override bool Equals(object obj) 
        {
            return id.Equals (((UnitData) obj).id);
        }
    }
}
