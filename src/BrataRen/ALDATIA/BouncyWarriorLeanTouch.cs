/*
 * Subclass of LeanTouch that adds no members and keeps all inherited behaviour.
 */
using UnityEngine.EventSystems;
using Lean;

namespace BrataRen.ALDATIA {
    public class BouncyWarriorLeanTouch : LeanTouch { }
}
