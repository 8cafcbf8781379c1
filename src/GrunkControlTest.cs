using UnityEngine;

public class GrunkControlTest : MonoBehaviour {

	//basic animation and player controls to simulate internal player controls
	Animation anim;
	CharacterController con;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation>();
		con = GetComponent<CharacterController>();
		anim["Run1"].wrapMode = WrapMode.Loop;
		anim.Play("Idle");
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// A small constant downward push each step keeps the controller pressed toward the ground.
		con.Move(new Vector3(0,-1.25f,0) * Time.deltaTime);
		if(Input.GetKey("w")){
			anim["Run1"].speed = 1;
			anim.Play("Run1");
			con.Move(Vector3.forward * Time.deltaTime * 5);
		}
		if(Input.GetKey("s")){
			// Negative speed plays the run loop backwards while stepping back.
			anim["Run1"].speed = -1;
			anim.Play("Run1");
			con.Move(Vector3.back * Time.deltaTime *5);
		}
		if(Input.GetKey("space")){
			anim.Play("Jump1");
			con.Move(Vector3.up * Time.deltaTime *5);
		}
		//loop idle animation
		if(!Input.anyKey){
			// Idle resumes only when no key at all is held.
			anim.Play("Idle");
		}
	}
}
