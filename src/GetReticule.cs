using UnityEngine;

/// <summary>
/// On a player camera: the aiming reticle that camera shows.
/// </summary>
public class GetReticule : MonoBehaviour {
	public GameObject reticule;
}
