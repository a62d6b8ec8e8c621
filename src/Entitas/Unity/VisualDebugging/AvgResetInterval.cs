/*
 * Interval values run from 1 to 300, with Never set to int.MaxValue.
 */
using UnityEngine;

namespace Entitas.Unity.VisualDebugging {

    public enum AvgResetInterval {
        Always = 1,
        VeryFast = 30,
        Fast = 60,
        Normal = 120,
        Slow = 300,
        Never = int.MaxValue
    }
}
