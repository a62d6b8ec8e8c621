/*
 * Picks a sprite and a colour gradient for a unit's power level, from arrays set up in a Unity
 * asset loaded lazily from Resources as UnitVisualFactory.
 */
using UnityEngine;
using System;

namespace BrataRen.ALDATIA {
  [CreateAssetMenu]
  public class UnitVisualFactory : ScriptableObject {
    [SerializeField]
    private UnitVisualData[] unitVisuals;
    [SerializeField]
    private Gradient[] unitColors;

    private static UnitVisualFactory instance = null;

    private UnitVisualFactory() {}

    public static UnitVisualFactory Instance {
      get {
        if (instance == null) {
          instance = Resources.Load<UnitVisualFactory>("UnitVisualFactory");
        }
        return instance;
      }//get
    }//get set

    public UnitVisualData[] GetUnitVisuals() {
      return this.unitVisuals;
    }

    public UnitVisualData GetUnitVisual(int level) {
        // Levels within the array map to index level - 1. Beyond it, indices cycle through 25 to
        // 29, so level 32 on a shorter array gives 25 + (31 % 5) = 26.
        int levelIndex = (level - 1) % 5;
        int toIndex = level <= unitVisuals.Length ? level - 1 : 25 + levelIndex;
        return this.unitVisuals[toIndex];
    }

    public Gradient GetUnitColor(int level) {
        int levelIndex = (level - 1) % 5;
        int gradientIndex = level <= unitColors.Length ? level - 1 : 25 + levelIndex;
        return this.unitColors[gradientIndex];
    }
  }//UnitVisualFactory_CLASS
  
  [Serializable]
  public class UnitVisualData {
    public Sprite visual;
  }
}//BrataRen_NAMESPACE
