using UnityEngine;

/// <summary>
/// A trailer joined to the truck by a ConfigurableJoint. It raises and lowers its feet and costs a
/// life when it hits level geometry.
/// </summary>
public class trailerControll : MonoBehaviour {
	
	[SerializeField]
	private WheelCollider[] wheelCollider = new WheelCollider[6];	// Коллайдеры колес
	[SerializeField]
	private GameObject[] wheelMesh = new GameObject[6];		// Объекты колес для их анимирования

	/// <summary>
	/// A value of 1 means hitched. Any other value is handled as unhitched.
	/// </summary>
	public int isConnectedToTruck;		// Переменная подключения к грузовику
	public GameObject _connectedTo;		// Объект, к которому join
	public truckControll _connectedToScr;	// Элемент GO скрипта, к которому join
	public truckControll _truckScr;		// Элемент truckControll скрипта
	
	[SerializeField]
	private Transform feetMesh;
	private ConfigurableJoint joint;
	
	/// <summary>
	/// feetIsAct 0 moves the feet to feetOffset and 1 moves them to 0. A move runs only while
	/// feetIsDown is 1.
	/// </summary>
	public int feetIsAct;
	private int feetIsDown;
	public float feetOffset;

    private updateLevel updateLevelScript;
    
    public Vector3 jointAnchorPosition;

    private AudioSource trailerHitAudioSource;
    public AudioClip trailerHitClip;
	// Use this for initialization
	void Awake () {
		// A move starts out pending, so the feet settle to their first target.
		feetIsDown = 1;
	}

	
	// Use this for initialization
	void Start () {
		joint = gameObject.GetComponent<ConfigurableJoint>();
		joint.anchor = new Vector3( 0f,1f, 5.3f );
		
		// Скрипты и дочернии объекты
		updateLevelScript = GameObject.Find("MapObj").GetComponent<updateLevel>();
		
		// Звук удара трейлера
		trailerHitAudioSource = gameObject.AddComponent<AudioSource>();
		trailerHitAudioSource.playOnAwake = false;
		trailerHitAudioSource.clip = trailerHitClip;
		trailerHitAudioSource.spatialBlend = 0.8f;

		_truckScr = GameObject.FindGameObjectWithTag("Player").GetComponent<truckControll>();
	}
	
	// Update is called once per frame
	void Update () {
		updateConnection();
		updateFeet();
	}
	
	void OnCollisionEnter (Collision other) {
        if (other.collider.tag == "levelCollider") {
			// Each hit on a levelCollider costs a life. At zero lives the scene reloads after 0.5
			// s through Invoke.
			_truckScr.updateLevelScript._life--;
			trailerHitAudioSource.Play();
			if (_truckScr.updateLevelScript._life <= 0) {
				Invoke("CallReloadScene", 0.5f);
			}
        }
    }

	void CallReloadScene () {
		updateLevelScript.reloadLevel();
	}

    // Опускалка / поднималка ног
	public void riseFeet() {		// Функция подажи ног
		// Flips the foot target between 0 and 1 and restarts the move.
		feetIsAct = 1 - feetIsAct;
		feetIsDown = 1;
	}
	
	// Обновление джоинта у трейлера
	void updateConnection() {	// Обработка подключения трейлера
		if (joint != null) {
			if (isConnectedToTruck == 1) {		// Если прицеплен
				// On the first hitched frame, switches once to the fixed jointAnchorPosition.
				if (joint.autoConfigureConnectedAnchor)
				{
					joint.autoConfigureConnectedAnchor = false;
					joint.connectedAnchor = jointAnchorPosition;
				}
				
				// Runs only on the first frame after hitching, while connectedBody is still empty.
				// It links the truck and this trailer both ways.
				if (!joint.connectedBody) {
					joint.connectedBody = _connectedTo.GetComponent<Rigidbody>();
					riseFeet();
					wheelCollider[0].motorTorque = wheelCollider[1].motorTorque = 1;

                    _connectedToScr = _connectedTo.GetComponent<truckControll>();
					
					_connectedToScr._connectedTrailer = this.gameObject;
					_connectedToScr.oldTrailerObj = this.gameObject;
					
					_connectedToScr.SetActiveCargoFlares(true);
				}
				
			} else {
				// ("если не прицеплен")
				if (joint.connectedBody != null) {
					joint.connectedBody = null;
					riseFeet();
					_connectedToScr.SetActiveCargoFlares(false);
				}
				
				// Returning to auto-configure lets the next hitch go through the setup above
				// again.
				if (!joint.autoConfigureConnectedAnchor)
					joint.autoConfigureConnectedAnchor = true;
				
				_connectedTo = null;
			}
		}
	}
	
	// Метод для выдвижных ног
	void updateFeet () {
		// Нажата кнопка, что будет делать?
		if (feetIsAct == 0) {
			if (feetIsDown == 1) {
				Vector3 _footPos = feetMesh.localPosition;
				Vector3 _footPosLower = new Vector3(_footPos.x, feetOffset, _footPos.z);
				// Each frame covers a share of the remaining distance. At 60 fps t is about 0.033,
				// so roughly 3.3%.
				float t = 	Time.deltaTime * 2;
				feetMesh.localPosition = Vector3.Lerp(_footPos, _footPosLower, t);
				if (feetMesh.localPosition.y >= feetOffset)
					feetIsDown = 0;
			}
		// Кнопка отпущена, что делаем?
		} else {
			if (feetIsDown == 1) {
				Vector3 _footPos = feetMesh.localPosition;
				Vector3 _footPosLower = new Vector3(_footPos.x, 0, _footPos.z);
				float t = 	Time.deltaTime * 2;
				feetMesh.localPosition = Vector3.Lerp(_footPos, _footPosLower, t);
				// Raising stops within 0.05 of zero, because Lerp only approaches its target.
				if (feetMesh.localPosition.y <= 0.05)
					feetIsDown = 0;
			}
		}
	}
	
	// Анимация колес
	private void updateWheels() {	// Обновление колес
		for (int i = 0; i < wheelCollider.Length; i++) {
			Quaternion quat;
			Vector3 position;
			wheelCollider[i].GetWorldPose(out position,out quat);
			
			wheelMesh[i].transform.rotation = quat;
			wheelMesh[i].transform.position = position;
		}
	}
	
	/// <summary>
	/// Wheel meshes copy the colliders' world pose during the physics step.
	/// </summary>
	void FixedUpdate(){
		updateWheels ();
	}
}
