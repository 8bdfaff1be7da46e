/*
 * At start, sets this object's local z to zValue and keeps x and y.
 */
using UnityEngine;

public class BBRotationFrame : MonoBehaviour {
									
	public float zValue;
	// Use this for initialization
	void Start () {
		Vector3 pos = transform.localPosition;
		pos.z = zValue;
		transform.localPosition = pos;
	}
}
