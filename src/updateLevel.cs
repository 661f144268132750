/*
 * Tracks a level's elapsed time, optional countdown, lives and result. Start finds the HUD texts,
 * life icons, end-menu stars, truck and its levelTiming targets by scene names and tags. Update
 * advances the timers each frame and, every 0.3 seconds, refreshes lives and the time label and
 * reloads the scene when a countdown expires. The finish trigger calls setLevelStatistic to score,
 * pause and save the result, then showEndLevelMenu to reveal the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class updateLevel : MonoBehaviour {

	public int levelID;
	[HideInInspector]
	public bool levelComplete;
	
	public bool isPause;
	
	public bool isShowMenu;
	
	// Переменная для учета времени на уровне
	[HideInInspector]
	public float levelTimer;
	private float updateTimer;
	
	private Image[] _endLevelStars;
	
	public bool notUpdateLifeFromTime;
	public bool notUpdateTimer;
	
	public triggerFinish _finishTrigger;
	
	// Время уровня
	public bool ifLevelTiming;
	private levelTiming _levelTimeScr;
	
	// Текст таймера
	public Text _textTime;
	public Text _textComplete;
	
	// Жизни
	public bool isHideLifeImages;
	public Image[] _lifeImages;
	
	public int _life, _oldPoints, _points;
	
	public truckControll _truckScr;
	
	private float _levelTimingTimer;
	
	public bool hidePoints;
	
	private GameObject _endLevelMenu;

	// Use this for initialization
	void Awake () {
		Time.timeScale = 1;
		_life = 3;
		_oldPoints = 3; _points = 3;
		_levelTimingTimer = 0;
	}
	
	void Start () {
		isShowMenu = false;
		isPause = false;
		levelTimer = 0;
		_textTime = GameObject.Find("Canvas/controlGUI/lifePanel/Time").GetComponent<Text>();
		
		_textComplete = GameObject.Find("Canvas/levelMenu/textComplete").GetComponent<Text>();
		if (Application.systemLanguage == SystemLanguage.Russian) {
			_textComplete.text = "Уровень пройден!";
		} else {
			_textComplete.text = "Level complete!";
		}
		_endLevelMenu = GameObject.Find("levelMenu");
		if (_endLevelMenu) {
			_endLevelStars = new Image[3];
			_endLevelStars[0] = GameObject.Find("Piston1").GetComponent<Image>();
			_endLevelStars[1] = GameObject.Find("Piston2").GetComponent<Image>();
			_endLevelStars[2] = GameObject.Find("Piston3").GetComponent<Image>();
			_endLevelMenu.SetActive(false);
		}
		
		// Настройка триггера финиша
		if (!_finishTrigger) {
			_finishTrigger = GameObject.FindGameObjectWithTag("finishTriggerTag").GetComponent<triggerFinish>();
		}
		
		_truckScr = GameObject.FindGameObjectWithTag("Player").GetComponent<truckControll>();
		_levelTimeScr = _truckScr.GetComponent<levelTiming>();
		
		// Настройка игровой панели
		_lifeImages = new Image[3];
		_lifeImages[0] = GameObject.Find("Canvas/controlGUI/lifePanel/life1").GetComponent<Image>();
		_lifeImages[1] = GameObject.Find("Canvas/controlGUI/lifePanel/life2").GetComponent<Image>();
		_lifeImages[2] = GameObject.Find("Canvas/controlGUI/lifePanel/life3").GetComponent<Image>();
		
		updateTimer = Time.time;
	}
	
	public void HideLifeImages () {
		for (int i = 0; i < _lifeImages.Length; i++) {
			_lifeImages[i].enabled = false;
		}
	}
	
	/// <summary>
	/// Any change in the time grade from CheckTiming costs a life. For example, with a 60 second
	/// target the grade falls from 3 to 2 after 60 seconds, taking _life from 3 to 2.
	/// </summary>
	private void UpdateLife () {
		 if (_life == 2) {
			// Icons darken on the tick after a decrement, because _life is read before this call
			// lowers it.
			_lifeImages[2].color = Color.black;
		 } else if (_life == 1) {
			_lifeImages[1].color = Color.black;
		}
		 _oldPoints = _points;
		 _points = CheckTiming();
		
		 if (_oldPoints != _points && _life > 0) {
			 _life--;
		 }
		
	}

	// Update is called once per frame
	void Update () {
		if (!levelComplete) {
			if (ifLevelTiming && _levelTimingTimer > 0)
				_levelTimingTimer -= Time.deltaTime;
			
			levelTimer += Time.deltaTime;
		}
		
		if(updateTimer <= Time.time) {
			if (!notUpdateLifeFromTime) {
				UpdateLife();
			}
			if (!notUpdateTimer) {
				_textTime.text = levelTimer.ToString("0");
			} else {
				_textTime.enabled = false;
			}
			// In timed levels this overwrites the elapsed time just written, so the label shows
			// the countdown instead.
			if (!notUpdateTimer && ifLevelTiming) {
				_textTime.text = _levelTimingTimer.ToString("0");
			}
			if (ifLevelTiming && _levelTimingTimer <= 0) {
				reloadLevel();
			}
			
			updateTimer = Time.time + 0.3f;
		}
	}
	
	public void setLevelStatistic() {
		// Scoring runs only once, and only while the truck is not colliding and the finish trigger
		// has flagged the player inside.
		if (!isShowMenu && ! _truckScr.isColliding && _finishTrigger && _finishTrigger.isColliding) {
			// On levels 5 and 6 with a free spot this does not set levelComplete, so nothing
			// happens and the next trigger call retries.
			int _checkPoints = CheckLevelObjectives();
			if (levelComplete) {
				SetPause();
		

				// Clamping keeps the star loop within the three images, so 0 lives still earns one
				// star.
				if (_checkPoints < 1) {
					_checkPoints = 1;
				}
				if (_checkPoints > 3) {
					_checkPoints = 3;
				}
				
				// GetInt returns 0 for an unsaved key, so the first completion is always stored
				// and later runs store only improvements.
				int tempScore = PlayerPrefs.GetInt("level_" + levelID);
				if (_checkPoints > tempScore) {
					PlayerPrefs.SetInt ("level_" + levelID, _checkPoints);
				}
				
				for (int i = 0; i < _checkPoints; i++) {
					_endLevelStars[i].color = Color.yellow;
				}

				isShowMenu = true;
			}
		}
	}
	
	public void SetLevelByTiming(float _time) {
		_levelTimingTimer = _time;
		_life = 1;
	}
	
	public int ScoreByLevelTiming() {
		return 3;
	}
	
	/// <summary>
	/// Grades levelTimer against this level's target: 3 within it, 2 under one and a half times it,
	/// otherwise 1. For example, a target of 40 gives 2 at 50 seconds and 1 at 60. A missing or
	/// zero target gives -1.
	/// </summary>
	public int CheckTiming () {
		int _currentLevel = levelID - 1;
		if (_currentLevel >= _levelTimeScr._time.Length) {
			return -1;
		} else {
			int _curLevTime = (int)_levelTimeScr._time[_currentLevel];
			
			if (_curLevTime == 0) {
				return -1;
			}
			
			if (levelTimer <= _curLevTime) {
				return 3;
			} else if (levelTimer > _curLevTime && levelTimer < _curLevTime * 1.5f) {
				return 2;
			} else if (levelTimer >= _curLevTime * 1.5f) {
				return 1;
			}
			
			return 1;
		}
	}
	
	public int CheckLife() {
		return _life;
	}
	
	/// <summary>
	/// Levels 1 to 4 score the remaining lives, levels 5 and 6 also need every parking spot filled,
	/// and levels 7 to 9 always score 3. Any other levelID returns 0 without completing the level.
	/// </summary>
	public int CheckLevelObjectives() {
		switch (levelID) {
		case 1:
			levelComplete = true;
			return CheckLife();
		case 2:
			levelComplete = true;
			return CheckLife();
		case 3:
			levelComplete = true;
			return CheckLife();
		case 4:
			levelComplete = true;
			return CheckLife();
		case 5:
			if (CheckParkingBool()) {
				levelComplete = true;
				return CheckLife();
			} return 0;
		case 6:
			if (CheckParkingBool()) {
				levelComplete = true;
				return CheckLife();
			} return 0;
		case 7:
			levelComplete = true;
			return ScoreByLevelTiming();
		case 8:
			levelComplete = true;
			return ScoreByLevelTiming();
		case 9:
			levelComplete = true;
			return ScoreByLevelTiming();
		default:
			return 0;
		}
	}
	
	public bool CheckParkingBool() {
		GameObject[] _colliders = GameObject.FindGameObjectsWithTag("trailerParking");
		for (int i = 0; i < _colliders.Length; i++) {
			if (_colliders[i]) {
				if (_colliders[i].GetComponent<trailerParking>().isNotEmpty == false) {
					return false;
				}
			}
		}
		return true;
	}
	
	public void showEndLevelMenu() {
		if (levelComplete && _endLevelMenu && !_truckScr.isColliding) {
			_endLevelMenu.SetActive(true);
		}
	}

	// Следующий уровень
	public void nextLevel (){
		// Loads the next scene only if it is in the build; for example, levelID 4 loads Level_5.
		if (levelComplete && Application.CanStreamedLevelBeLoaded("Level_" + (levelID + 1))) {
			Application.LoadLevel("Level_" + (levelID + 1));
		}
	}

	public void reloadLevel () {
			Application.LoadLevel(Application.loadedLevelName);
	}
	
	// Переход в списки уровней
	public void levelsList () {
		Application.LoadLevel("SelectLevel");
	}
	
	// Пауза
	public void SetPause() {
		// Setting Time.timeScale to 0 freezes scaled timers and physics. On resume, the beep
		// restarts only in gear 0.
		isPause = !isPause;
		if (isPause) {
			Time.timeScale = 0;
			if (_truckScr) {
				_truckScr.PlayEngineSound(false);
				_truckScr.PlayBeepSound(false);
			}
		} else {
			Time.timeScale = 1;
			if (_truckScr) {
				_truckScr.PlayEngineSound(true);
				if (_truckScr.currentGear == 0) {
					_truckScr.PlayBeepSound(true);
				}
			}
		}
	}
}
