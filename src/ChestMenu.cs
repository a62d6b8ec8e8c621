/*
 * Toggles the chest panel between its empty and full objects, leaving exactly one of the two
 * active after either call.
 */
using UnityEngine;
public class ChestMenu : MonoBehaviour {
	public GameObject ChestFull, ChestEmpty;

	public void RestartChestPanel()
	{
		ChestFull.SetActive(false);
		ChestEmpty.SetActive(true);
	}

	public void ChestEarned()
	{
		ChestEmpty.SetActive(false);
		ChestFull.SetActive(true);
	}
}
