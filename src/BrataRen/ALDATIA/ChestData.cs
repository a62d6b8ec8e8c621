/*
 * Holds one reward chest: the stage it was earned on, and its gold and diamond amounts, with a
 * ToString for logs.
 */
using UnityEngine;

namespace BrataRen.ALDATIA
{
    public struct ChestData
    {
        public int earnedStage;
        public int softCurrency;
        public int hardCurrency;


        public override string ToString()
        {
            return "stage: " + earnedStage + ", gold: " + softCurrency + ", diamonds: " + hardCurrency;
        }
    }
}
