/*
 * Holds per-level target times, read by updateLevel.CheckTiming at index levelID minus one.
 */
using UnityEngine;

public class levelTiming : MonoBehaviour {
	public float[] _time;
}
