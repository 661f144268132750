/*
 * A finish zone that pulses its mesh. While the player's collider stays inside at or below a speed
 * of 1.5, it flags itself as colliding and asks updateLevel to record statistics and show the end
 * menu. When checkTrailer is set, a connected trailer is also required.
 */
using UnityEngine;

public class triggerFinish : MonoBehaviour {

	[HideInInspector]
	public bool isColliding;
	public bool checkTrailer;
	
	public float _checkSpeed;
	
	private truckControll truckScr;
	
	private Transform triggerMeshTrans;
	public float _scaleSpeed;
	
	public updateLevel _levelScr;
	
	// Use this for initialization
	void Start () {
		truckScr = GameObject.FindGameObjectWithTag("Player").GetComponent<truckControll>();
        triggerMeshTrans = transform.Find("mesh");
		_checkSpeed = 1.5f;
		_levelScr = GameObject.Find("MapObj").GetComponent<updateLevel>();
	}
	
	// Update is called once per frame
	void Update () {
        if (triggerMeshTrans != null) {
			float _scaleSize = 0.01f;
			// With a size of 0.01, the X and Z scale pulse between 0.05 and 0.07.
			float _scaleValue = 0.05f + Mathf.Sin(Time.time * _scaleSpeed) * _scaleSize + _scaleSize;
            triggerMeshTrans.localScale = new Vector3(_scaleValue, 1, _scaleValue);
        }
	}
	
	void OnTriggerStay (Collider other) {
		if (other.tag == "PlayerCollider") {
			if (checkTrailer) {
				if (truckScr && truckScr.trailerConnect && truckScr.CurrentSpeed <= _checkSpeed) {
					isColliding = true;
					if (_levelScr) {
						_levelScr.setLevelStatistic();
						_levelScr.showEndLevelMenu();
					}
				}
			} else {
				if (truckScr.CurrentSpeed <= _checkSpeed) {
					isColliding = true;
					if (_levelScr) {
						_levelScr.setLevelStatistic();
						_levelScr.showEndLevelMenu();
					}
				}
			}
		}
	}
}
