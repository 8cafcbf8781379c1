using UnityEngine;

/// <summary>
/// Moves forward at 10 units per second through Translate's default local space.
/// </summary>
public class GrunkStateCameraMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//make the camera go forward
		transform.Translate(Vector3.forward * 10 * Time.deltaTime);
	}
}
