/*
 * Decides whether the truck's attached trailer sits fully inside this spot's box collider. On
 * entry it captures the connected trailer and its body renderer. While the trailer stays, it tests
 * the four corners of the body's bounds against the box at most once a second and sets isNotEmpty.
 * When a Trailer-tagged collider leaves, it clears the references and the flag. level9 and
 * updateLevel.CheckParkingBool read isNotEmpty.
 */
using UnityEngine;

public class trailerParking : MonoBehaviour {

	public Renderer _colliderTr;
	public GameObject _colliderTrObj;
	private BoxCollider _collider;
	public bool isNotEmpty;
	
	private Vector3[] _colPoints = new Vector3[4];
	
	private Transform _transform;
	private float _time;
	
	public Renderer _mesh;

	public truckControll _truckControl;
	
	// Use this for initialization
	void Start () {
		_transform = transform;
		_mesh = _transform.Find("mesh").GetComponent<Renderer>();
		_collider = transform.GetComponent<BoxCollider>();
		_truckControl = GameObject.FindGameObjectWithTag("Player").GetComponent<truckControll>();
		_time = Time.time;
	}

    /// <summary>
    /// References are captured only while a trailer is connected and only if not already set, so
    /// the first trailer seen stays until exit.
    /// </summary>
    void OnTriggerEnter(Collider other) {
	  if (_truckControl) {
		if (_truckControl.trailerConnect) {
			if (_colliderTrObj == null) {
				_colliderTrObj = _truckControl._connectedTrailer;
			}
            if (_colliderTr == null) {
                _colliderTr = _truckControl._connectedTrailer.transform.FindChild("Meshes/body").GetComponent<MeshRenderer>();
            }
		}
	  }
    }
	
    void OnTriggerStay (Collider other) {
      if (_truckControl) {
		// Checks run only for the captured trailer while it is still connected, and _time limits
		// them to once per second.
		if (_truckControl.trailerConnect && _colliderTrObj == _truckControl._connectedTrailer && other.tag == "Trailer" && _time < Time.time) {
            if (_colliderTr) {
                CheckIntersectionWithTrailer();
            }
            _time = Time.time + 1;
		}
      }
    }

    void OnTriggerExit(Collider other) {
	  if (other.tag == "Trailer") {
	    if (_truckControl) {
		    if (_colliderTrObj) {
			    _colliderTrObj = null;
		    }
            if (_colliderTr) {
                _colliderTr = null;
            }
            isNotEmpty = false;
		}
	  }
    }
	
	public void CheckIntersectionWithTrailer() {
        // The corners come from the trailer body's world-space bounds, placed at this spot's own
        // height, so only the horizontal footprint is tested.
        _colPoints[0] = new Vector3(_colliderTr.bounds.center.x + (_colliderTr.bounds.size.x / 2), _transform.position.y, _colliderTr.bounds.center.z + (_colliderTr.bounds.size.z / 2));
        _colPoints[1] = new Vector3(_colliderTr.bounds.center.x - (_colliderTr.bounds.size.x / 2), _transform.position.y, _colliderTr.bounds.center.z + (_colliderTr.bounds.size.z / 2));
        _colPoints[2] = new Vector3(_colliderTr.bounds.center.x - (_colliderTr.bounds.size.x / 2), _transform.position.y, _colliderTr.bounds.center.z - (_colliderTr.bounds.size.z / 2));
        _colPoints[3] = new Vector3(_colliderTr.bounds.center.x + (_colliderTr.bounds.size.x / 2), _transform.position.y, _colliderTr.bounds.center.z - (_colliderTr.bounds.size.z / 2));
		
		if (_collider.bounds.Contains(_colPoints[0])) {
			if (_collider.bounds.Contains(_colPoints[1])) {
				if (_collider.bounds.Contains(_colPoints[2])) {
					if (_collider.bounds.Contains(_colPoints[3])) {
						isNotEmpty = true;
					} else {
						isNotEmpty = false;
					}
				} else {
					isNotEmpty = false;
				}
			} else {
				isNotEmpty = false;
			}
		} else {
			isNotEmpty = false;
		}
	}
}
