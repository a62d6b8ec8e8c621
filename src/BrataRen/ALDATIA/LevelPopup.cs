/*
 * Level-up banner: Appear shows it, plays a sound, clears the stored hasleveledup flag and hides
 * it again after 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrataRen.ALDATIA {
	public class LevelPopup : MonoBehaviour {
		public LevelPopup() {

		}

		public void Appear() {
			gameObject.SetActive(true);
			GameServices.GetAudioService().PlayEffect("levelup", 1, 1, false);
			GameServices.GetDB().SetBool("hasleveledup", false);
			LeanTween.delayedCall(3, Disappear);
		}

		public void Disappear() {
			gameObject.SetActive(false);
		}
	}
}
