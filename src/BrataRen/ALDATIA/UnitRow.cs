using System;

namespace BrataRen.ALDATIA
{
    /// <summary>
    /// Events of a unit row in the army screen; each passes the unit id.
    /// </summary>
    public static class UnitRow
    {
        public static event Action<string> OnBuy;
        public static event Action<string> OnSell;
        public static event Action<string> OnUpgrade;
    }
}
