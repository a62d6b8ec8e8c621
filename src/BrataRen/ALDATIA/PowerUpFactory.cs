/*
 * Serves power-up data set up in a Unity asset, loaded lazily from Resources as PowerUpFactory.
 * Each getter indexes the serialized array by spellNumber, a zero-based position, so valid numbers
 * run from 0 to GetMaxPowerUpSize() - 1.
 */
using UnityEngine;
using System;

namespace BrataRen.ALDATIA
{
    [CreateAssetMenu]
    public class PowerUpFactory : ScriptableObject
    {

        [SerializeField]
        private PowerUpData[] PowerUp;

        
        private static PowerUpFactory instance = null;

        private PowerUpFactory() { }

        public static PowerUpFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<PowerUpFactory>("PowerUpFactory");
                }
                return instance;
            }//get
        }

        /// <summary>
        /// Returns the serialized array itself, so changes to its elements reach every later
        /// getter.
        /// </summary>
        public PowerUpData[] GetSpellVisuals()
        {
            return this.PowerUp;
        }
        public Sprite GetPowerUpVisual(int spellNumber)
        {
            return this.PowerUp[spellNumber].visual;
        }

        public string GetPowerUpId(int spellNumber)
        {
            return this.PowerUp[spellNumber].id;
        }

        public int GetPowerUpPrice(int spellNumber)
        {
            return this.PowerUp[spellNumber].Price;
        }

        public int GetPowerUpUnlockStage(int spellNumber)
        {
            return this.PowerUp[spellNumber].unlockStage;
        }
        //in order to avoid magic numbers
        public int GetMaxPowerUpSize() {
            // Gives the count of configured power-ups: with four entries, spellNumber 0 to 3 is
            // valid.
            return this.PowerUp.Length;
        }




    }//PowerUpFactory_CLASS

    [Serializable]
    public class PowerUpData
    {
        public string id;
        public Sprite visual;
        public int Price;
        public int unlockStage;

    }
}//BrataRen_NAMESPACE
