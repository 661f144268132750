/*
 * Pulses an arrow's scale with a sine wave and spins it about Y at 100 degrees per second.
 */
using UnityEngine;

public class pointArrow : MonoBehaviour {
	
	private Transform _transform;
	private float _scaleSpeed, _scaleSize, _rotationSpeed;
	
	// Use this for initialization
	void Start () {
		_transform = transform;
		_scaleSpeed = 7;
		_scaleSize = 0.2f;
		_rotationSpeed = 100;
	}
	
	// Update is called once per frame
	void Update () {
		// The scale swings between 0.8 and 1.2, with one cycle about every 0.9 seconds.
		float scaleValue = 0.8f + Mathf.Sin(Time.time * _scaleSpeed) * _scaleSize + _scaleSize;
		_transform.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
		_transform.Rotate(new Vector3(0, _rotationSpeed * Time.deltaTime, 0));
	}
}
