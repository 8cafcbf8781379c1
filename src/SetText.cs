/*
 * A MonoBehaviour holding a public text GameObject reference, with empty Start and Update methods.
 */
using UnityEngine;
 using UnityEngine.UI;
 
 public class SetText : MonoBehaviour {
 
     public GameObject text;
 
 	void Start () {
 	    
 	}
 	
 	void Update () {
 	    
 	}
 }
