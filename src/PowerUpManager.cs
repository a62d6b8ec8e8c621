/*
 * Applies UI-wide power-up button events to every row under this object: it subscribes to UiUtils'
 * static disable and enable events in Start and unsubscribes in OnDestroy. Each handler rebuilds
 * the row array from the current children, so every child must carry an OptimizedPowerUpRow, and
 * rows added later are picked up.
 */
using UnityEngine;
using BrataRen.ALDATIA;


public class PowerUpManager : MonoBehaviour {
	/// <summary>
	/// Rebuilt by each handler; isPowerUpTooltipsOn reads whatever the last rebuild stored.
	/// </summary>
	private OptimizedPowerUpRow[] optimizedPowerUp;
	// Use this for initialization
	void Start () {
		UiUtils.OnDisablePowerUpButtons += DisableButtons;
		UiUtils.OnEnablePowerUpButtons += EnableButtons;
	}

	void OnDestroy() {
		UiUtils.OnDisablePowerUpButtons -= DisableButtons;
		UiUtils.OnEnablePowerUpButtons -= EnableButtons;
	}
	
	public void DisableButtons(){
		optimizedPowerUp = new OptimizedPowerUpRow[transform.childCount];
		for (int i = 0; i < transform.childCount; i++) {
			optimizedPowerUp[i] = transform.GetChild(i).GetComponent<OptimizedPowerUpRow>();
		}

		for (int i = 0; i < optimizedPowerUp.Length; i++) {
			optimizedPowerUp[i].openToolTip.interactable = false;
			optimizedPowerUp[i].highLightObject.SetActive(false);
			optimizedPowerUp[i].cost.gameObject.SetActive(false);
			// The flag is cleared before ToggleSettings, so the nested CloseTooltips call that
			// ToggleSettings makes skips this row and the calls end.
			if (optimizedPowerUp[i].isToolTipOn) {
				optimizedPowerUp[i].isToolTipOn = false;
				optimizedPowerUp[i].ToggleSettings(false);
			}
		}
	}

	public bool isPowerUpTooltipsOn ()
	{
		for (int i = 0; i < optimizedPowerUp.Length; i++) {
			if (optimizedPowerUp [i].isToolTipOn) {
				return true;
			}
		}
		return false;
	}

	public void CloseTooltips()
	{
		optimizedPowerUp = new OptimizedPowerUpRow[transform.childCount];
		for (int i = 0; i < transform.childCount; i++) {
			optimizedPowerUp[i] = transform.GetChild(i).GetComponent<OptimizedPowerUpRow>();
		}
		
		for (int i = 0; i < optimizedPowerUp.Length; i++) {
			// Clearing the flag first, as in DisableButtons, keeps the nested CloseTooltips calls
			// from revisiting this row.
			if (optimizedPowerUp[i].isToolTipOn) {
				optimizedPowerUp[i].isToolTipOn = false;
				optimizedPowerUp[i].ToggleSettings(false);
			}
		}		
	}
	
	public void EnableButtons(){
		optimizedPowerUp = new OptimizedPowerUpRow[transform.childCount];
		for (int i = 0; i < transform.childCount; i++) {
			optimizedPowerUp[i] = transform.GetChild(i).GetComponent<OptimizedPowerUpRow>();
		}

		for (int i = 0; i < optimizedPowerUp.Length; i++) {
			optimizedPowerUp[i].openToolTip.interactable = true;
			optimizedPowerUp[i].highLightObject.SetActive(true);
			optimizedPowerUp[i].cost.gameObject.SetActive(true);
		}
	}
}
