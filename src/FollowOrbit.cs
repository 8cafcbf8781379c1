using UnityEngine;

public class FollowOrbit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Circles a fixed world point at 20 degrees per second, whatever the frame rate.
		transform.RotateAround(new Vector3(169,-46.5f,185),Vector3.up, 20 * Time.deltaTime);
	}
}
