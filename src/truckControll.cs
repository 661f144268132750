/*
 * Keeps the player's truck state. Start finds the level script on MapObj and adds two audio
 * sources, one for the engine and one for the reverse beep. Trigger messages track which trailer
 * is within hitching reach. A hit on a level collider costs a life. ConnectTrailer only sets
 * fields on the chosen trailer's script. The truck counts as hitched only while that trailer's
 * ConfigurableJoint names this Rigidbody as its connected body, and Update checks this every
 * frame.
 */
using UnityEngine;

public class truckControll : MonoBehaviour {

	public updateLevel updateLevelScript;
	
	// Прицеп
	public bool trailerConnect;
	public GameObject _connectedTrailer;
	public GameObject oldTrailerObj;
	/// <summary>
	/// Set and cleared by the trigger messages. A second trailer entering replaces the first, and
	/// any trailer leaving clears it even if another still overlaps.
	/// </summary>
	private trailerControll _trailerInReach;	// Трейлер в зоне сцепки
	
	[HideInInspector]
	public bool isColliding;
	public int currentGear = 1;		// 0 - задний ход
	
	public GameObject[] cargoFlares;
	
	private Rigidbody _rigidbody;
	private AudioSource _engineAudioSource, _beepAudioSource;
	public AudioClip engineClip, beepClip;
	
	public float CurrentSpeed {
		get { return _rigidbody.velocity.magnitude; }
	}
	
	// Use this for initialization
	void Start () {
		updateLevelScript = GameObject.Find("MapObj").GetComponent<updateLevel>();
		_rigidbody = GetComponent<Rigidbody>();
		
		// Звук двигателя и сигнал заднего хода
		_engineAudioSource = gameObject.AddComponent<AudioSource>();
		_engineAudioSource.clip = engineClip;
		_beepAudioSource = gameObject.AddComponent<AudioSource>();
		_beepAudioSource.clip = beepClip;
		PlayEngineSound(true);
	}
	
	// Update is called once per frame
	void Update () {
		// Прицеплен, пока джоинт трейлера держит грузовик
		trailerConnect = _connectedTrailer && _connectedTrailer.GetComponent<ConfigurableJoint>().connectedBody == _rigidbody;
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Trailer") {
			_trailerInReach = other.GetComponent<trailerControll>();
		}
	}
	
	void OnTriggerExit (Collider other) {
		if (other.tag == "Trailer") {
			_trailerInReach = null;
		}
	}
	
	void OnCollisionEnter (Collision other) {
		if (other.collider.tag == "levelCollider") {
			isColliding = true;
			// Each new contact costs one life, and staying in contact costs nothing more until the
			// contact ends and begins again. At zero or below, the level reloads at once.
			updateLevelScript._life--;
			if (updateLevelScript._life <= 0) {
				updateLevelScript.reloadLevel();
			}
		}
	}
	
	void OnCollisionExit (Collision other) {
		if (other.collider.tag == "levelCollider") {
			isColliding = false;
		}
	}
	
	// Кнопка сцепки: прицепить трейлер рядом или отцепить свой
	public void ConnectTrailer () {
		// While hitched, the press acts on the connected trailer to let it go; otherwise it acts
		// on the trailer in reach. With neither, nothing happens.
		trailerControll trailer = trailerConnect ? _connectedTrailer.GetComponent<trailerControll>() : _trailerInReach;
		if (trailer) {
			trailer.isConnectedToTruck = trailerConnect ? 0 : 1;
			trailer._connectedTo = trailerConnect ? null : gameObject;
		}
	}
	
	// Кнопка передачи
	public void SetGear (int gear) {
		currentGear = gear;
		// Only gear 0, reverse, sounds the beep; any other gear stops it.
		PlayBeepSound(gear == 0);
	}
	
	public void PlayEngineSound (bool play) {
		if (play) _engineAudioSource.Play(); else _engineAudioSource.Stop();
	}
	
	public void PlayBeepSound (bool play) {
		if (play) _beepAudioSource.Play(); else _beepAudioSource.Stop();
	}
	
	public void SetActiveCargoFlares (bool active) {
		foreach (GameObject flare in cargoFlares) {
			flare.SetActive(active);
		}
	}
}
