using UnityEngine;

/// <summary>
/// The aiming reticle shows only while its player holds a gun.
/// </summary>
public class AimingRecticleScript : MonoBehaviour {
	public enum weaponType { NONE, MACHINEGUN };
	public weaponType type;

	public void setType(weaponType newType) {
		type = newType;
		gameObject.SetActive(newType != weaponType.NONE);
	}
}
