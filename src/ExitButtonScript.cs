using UnityEngine;

public class ExitButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Quit has no effect inside the editor, so the log shows the click was received.
	/// </summary>
	public void onClick(){
		Debug.Log ("Exiting game");
		Application.Quit ();
	}
}
