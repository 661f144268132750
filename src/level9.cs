/*
 * Runs a timed level with two trailer parking spots. At start it switches updateLevel to a
 * countdown with one life and hidden life icons. Then, every 0.3 seconds, it recolours each spot's
 * mesh and toggles an arrow. A free spot blinks yellow and white while the truck has a trailer
 * attached and returns to white once it detaches, while an occupied spot turns green. The arrow
 * shows only while both spots report a trailer inside.
 */
using UnityEngine;

public class level9 : MonoBehaviour {

	// Parameters
	public float time;
	
	// Script variables
	private GameObject _point1Arrow;
	
	/// <summary>
	/// Both arrays follow the order FindGameObjectsWithTag returns, so the scene needs at least two
	/// objects tagged trailerParking.
	/// </summary>
	private trailerParking[] _trailerParkingScr = new trailerParking[2];
	private Renderer[] _trailerParkingMesh = new Renderer[2];
	private bool _point1Act = false;
	private bool _changeColor = false;
	private bool _openWall = false;
	private bool _wallOpened = false;
	/// <summary>
	/// These flags remember each spot's last colour state, so green and white are written only when
	/// that state changes.
	/// </summary>
	private bool[] _occupiedParking = new bool[2];
	private bool[] _blinkingParking = new bool[2];
	
	private float updateTimer;
	
	private updateLevel levelScr;
	private truckControll truckScr;
	
	// Use this for initialization
	void Start () {
		levelScr = GameObject.Find("MapObj").GetComponent<updateLevel>();
		truckScr = levelScr._truckScr;
		levelScr.ifLevelTiming = true;
		levelScr.notUpdateLifeFromTime = true;
		levelScr.HideLifeImages();
		levelScr.SetLevelByTiming(time);
		// Стрелки
		_point1Arrow = GameObject.Find("pointArrow1");
		_point1Arrow.SetActive(false);
		_point1Act = false;
		
		// Парковочные точки и их материалы
		for (int i = 0; i < _trailerParkingScr.Length; i++) {
			GameObject[] _temp = GameObject.FindGameObjectsWithTag ("trailerParking");
			_trailerParkingScr[i] = _temp[i].GetComponent<trailerParking>();
			_trailerParkingMesh[i] = _temp[i].transform.FindChild("mesh").GetComponent<Renderer>();
		}
		_occupiedParking = new bool[2];
		_blinkingParking = new bool[2];
		
		// Таймер обновления
		updateTimer = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(updateTimer <= Time.time) {
			if (!truckScr)
				return;
			
			// Flipping this on every tick gives a 0.6 second blink: yellow for one 0.3 second
			// tick, white for the next.
			_changeColor = !_changeColor;
			for (int i = 0; i < _trailerParkingScr.Length; i++) {
				if (_trailerParkingScr[i].isNotEmpty == false) {
					if (_occupiedParking[i] == true) {
						_occupiedParking[i] = false;
					}
					if (truckScr.trailerConnect) {
							if (_blinkingParking[i] == false) {
								_blinkingParking[i] = true;
							}
							if (_changeColor) {
								_trailerParkingMesh[i].material.color = Color.yellow;
							} else {
								_trailerParkingMesh[i].material.color = Color.white;
							}
					} else {
						if (_blinkingParking[i] == true) {
							_trailerParkingMesh[i].material.color = Color.white;
							_blinkingParking[i] = false;
						}
					}
				} else {
					if (_occupiedParking[i] == false) {
						_trailerParkingMesh[i].material.color = Color.green;
						_occupiedParking[i] = true;
					}
				}
			}
			
			// Включение/выключения стрелок
			if (_trailerParkingScr[0].isNotEmpty && _trailerParkingScr[1].isNotEmpty) {
				if (_point1Act == false) {
					_point1Arrow.SetActive(true); _point1Act = true;
				}
			} else {
				if (_point1Act == true) {
					_point1Arrow.SetActive(false); _point1Act = false;
				}
			}
			
			updateTimer = Time.time + 0.3f;
		}
	}
}
