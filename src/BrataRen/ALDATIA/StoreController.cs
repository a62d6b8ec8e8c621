/*
 * Scene component reachable through a lazily found static Instance. It holds inspector-assigned
 * parent transforms for chest, coin-pack and gem-pack buttons, and loads the button prefabs from
 * Resources when it wakes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA {
    public class StoreController : MonoBehaviour {

        #region Singleton

        private static StoreController instance;

        /// <summary>
        /// Caches the first StoreController found in the scene. If none exists, the getter returns
        /// null and searches again on the next call.
        /// </summary>
        public static StoreController Instance {
            get {
                if (instance == null) {
                    instance = FindObjectOfType<StoreController>();
                }
                
                return instance;
            }
        }

        #endregion

        #region SerializableFields

        /// <summary>
        /// Filled in the Inspector through the serializable Elements struct below.
        /// </summary>
        [SerializeField]
        private Elements _elements;

        #endregion

        #region PrivateFields

        private GameObject _chestButtonPrefab;
        private GameObject _packButtonPrefab;

        #endregion

        #region PrivateStructures

        [System.Serializable]
        struct Elements {

            public RectTransform chestParent;
            public RectTransform coinPackParent;
            public RectTransform gemPackParent;
        }

        #endregion

        #region Lifecycle Callbacks

        /// <summary>
        /// Resources.Load returns null for a missing path, so a missing prefab leaves its field
        /// null.
        /// </summary>
        private void Awake() {

            _packButtonPrefab = Resources.Load<GameObject>("UI/PackButton");
            _chestButtonPrefab = Resources.Load<GameObject>("UI/ChestButton");
        }

        public StoreItemButtonController CreateItemButton(StoreItem item) {
            GameObject buttonObj = null;
            
            return buttonObj.GetComponent<StoreItemButtonController>();
        }
        #endregion
    }
}
