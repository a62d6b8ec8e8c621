/*
 * Maps enemy kinds to prefab keys and health-bar styling, using arrays filled in a Unity asset.
 * The single instance is loaded lazily from the Resources asset named EnemyVisualFactory. Lookups
 * index the serialized arrays by the type string ("standard", "strong" or "superstrong") and fall
 * back to index 0 for any other string.
 */
using UnityEngine;
using System;

namespace BrataRen.ALDATIA
{
    [CreateAssetMenu]
    public class EnemyVisualFactory : ScriptableObject
    {
        [SerializeField]
        private EnemyVisualData[] enemyVisuals;
        [SerializeField]
        private Color[] healthBarColors;
        [SerializeField]
        private Material[] textMeshMaterials;
        [SerializeField]
        private Color[] healthBarBorderColor;
        [SerializeField]
        private float[] healthTextSize;

        private static EnemyVisualFactory instance = null;

        private EnemyVisualFactory() { }

        public static EnemyVisualFactory Instance
        {
            get
            {
                if (instance == null)
                {
                    // If the asset is missing, Resources.Load returns null and the next access
                    // tries again.
                    instance = Resources.Load<EnemyVisualFactory>("EnemyVisualFactory");
                }
                return instance;
            }//get
        }//get set

        public EnemyVisualData[] GetEnemyVisuals()
        {
            return this.enemyVisuals;
        }

        public EnemyVisualData GetEnemyVisual(int type)
        {
            return this.enemyVisuals[type];
        }

        /// <summary>
        /// Needs at least eight visuals, with the ranged ones last. With ten entries, ranged
        /// standard uses index 8 and any other ranged type uses index 9, while melee types use
        /// indices 0 to 7.
        /// </summary>
        public string GetEnemyVisual(int wave,string type, bool ranged)
        {
            if (ranged)
            {
                if (type.Equals("standard"))
                    return this.enemyVisuals[enemyVisuals.Length - 2].objectKey;
                return this.enemyVisuals[enemyVisuals.Length - 1].objectKey;
            }

            if (type.Equals("standard"))
                return this.enemyVisuals[wave % 4].objectKey;
            if(type.Equals("strong"))
                return this.enemyVisuals[4].objectKey;

            if (type.Equals("superstrong"))
            {
                // Random.Range with ints excludes the upper bound, so rand is 0, 1 or 2 and the
                // index is 5, 6 or 7. Wave 4 with rand 2 gives 5 + (6 % 3) = 5.
                int rand=UnityEngine.Random.Range(0, 3);
                return this.enemyVisuals[5+((wave+rand) % 3)].objectKey;
            }

            return this.enemyVisuals[0].objectKey;
        }

        /// <summary>
        /// Each styling array uses index 0 for standard and unknown types, 1 for strong and 2 for
        /// superstrong, so it needs at least three entries.
        /// </summary>
        public Color GetEnemyHealthBarColor(string type)
        {
            if (type.Equals("standard"))
                return this.healthBarColors[0];
            if (type.Equals("strong"))
                return this.healthBarColors[1];
            if (type.Equals("superstrong"))
                return this.healthBarColors[2];
            return this.healthBarColors[0];

        }

        public Material GetEnemyHealthBarTextMeshMaterial(string type)
        {
            if (type.Equals("standard"))
                return this.textMeshMaterials[0];
            if (type.Equals("strong"))
                return this.textMeshMaterials[1];
            if (type.Equals("superstrong"))
                return this.textMeshMaterials[2];
            return this.textMeshMaterials[0];

        }

        public Color GetEnemyHealthBarBorderColor(string type)
        {
            if (type.Equals("standard"))
                return this.healthBarBorderColor[0];
            if (type.Equals("strong"))
                return this.healthBarBorderColor[1];
            if (type.Equals("superstrong"))
                return this.healthBarBorderColor[2];
            return this.healthBarBorderColor[0];

        }

        public float GetEnemyHealthTextSize(string type)
        {
            if (type.Equals("standard"))
                return this.healthTextSize[0];
            if (type.Equals("strong"))
                return this.healthTextSize[1];
            if (type.Equals("superstrong"))
                return this.healthTextSize[2];
            return this.healthTextSize[0];

        }

    }//EnemyVisualFactory_CLASS

    [Serializable]
    public class EnemyVisualData
    {
        public string objectKey;
    }
}//BrataRen_NAMESPACE
