/*
 * Restores normal time scale on load, since SetPause can leave it at zero.
 */
using UnityEngine;

public class levelMainMenu : MonoBehaviour {

	private GameObject[] _flares;
	private int _actFlare;
	private float levelTimer;

	void Awake() {
		Time.timeScale = 1;
	}
}
