using UnityEngine;
using InControl;

/// <summary>
/// A human player's pad: the right stick's X turns the player and the right trigger fires its gun.
/// Kills are counted across rounds.
/// </summary>
public class Xbox360ControllerLook : MonoBehaviour {
	public InputDevice Device;
	// Degrees per second at full stick.
	public float turnSpeed = 180;
	int killCount;
	IGunShoot gun;
	Camera playerCamera;
	Vector3 cameraPosition;
	Vector3 cameraAngles;

	void Awake () {
		// The player's own camera, before a kill can hand it another.
		playerCamera = gameObject.GetComponentsInChildren<Camera>()[0];
		cameraPosition = playerCamera.transform.localPosition;
		cameraAngles = playerCamera.transform.localEulerAngles;
	}

	void Start () {
		gun = gameObject.GetComponentsInChildren<IGunShoot>()[0];
		gun.SetGunHolder(gameObject);
	}

	void Update () {
		transform.Rotate(Vector3.up, turnSpeed * Time.deltaTime * Device.RightStickX);
		if (Device.RightTrigger.IsPressed) {
			gun.Shoot();
		}
	}

	public void UpdateKillCount () {
		killCount++;
	}

	public int GetKillCount () {
		return killCount;
	}

	/// <summary>
	/// Told that this player's camera now follows the player who killed it.
	/// </summary>
	public void ChangeCamera (GameObject holder) {
		Debug.Log(name + " was killed by " + holder.name);
	}

	/// <summary>
	/// Active again at the spawn point, with its own camera back and its reticle showing its gun.
	/// </summary>
	public void Respawn (Vector3 position) {
		gameObject.SetActive(true);
		transform.position = position;
		playerCamera.transform.parent = transform;
		playerCamera.transform.localPosition = cameraPosition;
		playerCamera.transform.localEulerAngles = cameraAngles;
		playerCamera.GetComponent<GetReticule>().reticule.GetComponent<AimingRecticleScript>().setType(AimingRecticleScript.weaponType.MACHINEGUN);
	}
}
