/*
 * Computes values that grow with level by walking an array of level-ranged modifiers in order,
 * each multiplying or adding once per level, and maps a stage number to a band index whose bands
 * widen steadily. Calculate picks each modifier's function through GetModifierFunc and feeds each
 * segment's result into the next segment.
 */
using System;
using UnityEngine;

namespace BrataRen.ALDATIA 
{
    public static class CalcUtils 
    {
        /// <summary>
        /// Expects at least one modifier, ordered by ascending fromLevel; a level of 0 or less
        /// returns baseValue unchanged. Each modifier covers the levels up to the next modifier's
        /// fromLevel, and the first segment applies one step fewer, so level 1 yields the base.
        /// Example: base 100, multiply 1.1 from level 1, add 10 from level 5, level 7: the first
        /// pass gives 100*1.1^3, rounded to 133, and the remaining 3 levels give 133+30 = 163.
        /// </summary>
        public static int Calculate(int baseValue, Modifier[] modifiers, int level) 
        {
            int value = baseValue;
            int levelsRemainingInModifier = level;
            int levelsInModifier = level;
            int modifierIdx = 0;

            Modifier modifier = modifiers[modifierIdx];

            while (levelsRemainingInModifier > 0) 
            {
                Modifier nextModifier = modifier;
               
                if (modifiers.Length > modifierIdx + 1) 
                {
                    Modifier followingModifier = modifiers[modifierIdx + 1];
                    int levelsToFollowingModifier = followingModifier.fromLevel - modifier.fromLevel;

                    // If the remaining levels don't reach the next modifier, the current one
                    // consumes all of them and the loop ends.
                    if (levelsRemainingInModifier >= levelsToFollowingModifier) 
                    {
                        nextModifier = followingModifier;
                        levelsInModifier = nextModifier.fromLevel - modifier.fromLevel;
                    }
                }

                Func<int, float, int, int> modifierFunc = GetModifierFunc(modifier.action);
                value = modifierFunc.Invoke(value, modifier.value, levelsInModifier - (modifierIdx == 0 ? 1 : 0));

                levelsRemainingInModifier -= levelsInModifier;
                levelsInModifier = levelsRemainingInModifier;

                if (modifier.fromLevel != nextModifier.fromLevel) 
                {
                    modifier = nextModifier;
                    modifierIdx++;
                }
            }

            return value;
        }

        /// <summary>
        /// Only the exact string multiply selects the exponential form; any other action adds
        /// linearly.
        /// </summary>
        private static Func<int, float, int, int> GetModifierFunc(string action) 
        {
            if (action.Equals ("multiply")) 
            {
                return ExponentialModifier;
            } 
            else 
            {
                return LinearModifier;
            }
        }
            
        private static int ExponentialModifier(int initial, float multiplier, int times) 
        {
            return Mathf.RoundToInt (initial * Mathf.Pow (multiplier, times));
        }
  
        private static int LinearModifier(int initial, float constant, int times) 
        {
            return Mathf.RoundToInt (initial + (constant * times));
        }

        /// <summary>
        /// Each band is TP_CONST wider than the last. With a TP_CONST of 10, stages 0 to 9 give 1,
        /// 10 to 29 give 2 and 30 to 59 give 3. Expects a non-negative stage.
        /// </summary>
        public static int CalculateTP(int stage)
        {
            int stageMax = 0;
            int stageMin = 0;

            int tp = 0;

            do
            {
                stageMin = stageMax;
                stageMax += tp * Constants.TP_CONST;
                tp++;
            } while (stage < stageMin || stage >= stageMax);

            return tp - 1;
        }
    }
}
