using UnityEngine;

public class DontDestoryScirpt : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Keeps this object alive across scene loads.
	/// </summary>
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
}
