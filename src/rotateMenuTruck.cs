using UnityEngine;

public class rotateMenuTruck : MonoBehaviour {
	
	private Transform _tf;
	public float _speed;
	
	// Use this for initialization
	void Start () {
		_tf = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// _speed is in degrees per second about Y.
		_tf.Rotate(new Vector3(0, _speed, 0) * Time.deltaTime);
	}
}
