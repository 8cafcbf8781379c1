/*
 * Runs the winner screen. Start copies the winner's name and kill count from the shared settings
 * into the labels, clears them, and schedules the stats screen at four seconds and the menu at
 * ten. ShowPlayers swaps canvases and writes each player's name, kills and rounds into the Text
 * slot matching their nameNum; other numbers are skipped. ChangeScene destroys the shared objects,
 * then loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrunkController : MonoBehaviour {
	//game winner screen
	public Animation grunkAnimation;
	public GameObject playerName;
	public GameObject playerKills;
	public Canvas winnerScreen;
	public Canvas allScreen;
	
	
	public Text player1;
	public Text player2;
	public Text player3;
	public Text player4;
	// Use this for initialization
	ConstantVariables vars;
	void Start () {
		grunkAnimation = gameObject.GetComponent<Animation>();
		vars = GameObject.FindGameObjectWithTag("Variables").GetComponent<ConstantVariables>();
		playerName.GetComponent<Text>().text = vars.winnerName;
		playerKills.GetComponent<Text>().text = vars.winKills.ToString() + " kills"; 
		
		// Cleared only after being copied into the labels, so the shown values survive.
		vars.winKills = 0;
		vars.winnerName = "";
		
		// Invoke finds methods by string name, so renaming ShowPlayers or ChangeScene breaks these
		// calls without a compile error.
		Invoke("ShowPlayers",4);
		Invoke("ChangeScene",10);
	}
	
	// Update is called once per frame
	void Update () {
	grunkAnimation.Play("Idle");
	}
	
	void ShowPlayers(){
		winnerScreen.enabled = false;
		allScreen.enabled = true;
		//go through all players and post the stats
		foreach(PlayerObject player in vars.players){
			if(player.nameNum == 1){
				player1.transform.gameObject.SetActive(true);
				player1.enabled = true;
				player1.text = player.name + "\nKills: " + player.kills + "\nRounds: " + player.rounds;
			}
			else if(player.nameNum == 2){
				player2.enabled = true;
				player2.text = player.name + "\nKills: " + player.kills + "\nRounds: " + player.rounds;
			}else if(player.nameNum == 3){
				player3.enabled = true;
				player3.text = player.name + "\nKills: " + player.kills + "\nRounds: " + player.rounds;
			}else if(player.nameNum == 4){
				player4.enabled = true;
				player4.text = player.name + "\nKills: " + player.kills + "\nRounds: " + player.rounds;
			}
		}
	}
	void ChangeScene(){
		//destroy variables and guicontroller
		Destroy(GameObject.FindGameObjectWithTag("GuiController"));
		Destroy(GameObject.FindGameObjectWithTag("Variables"));
		//go to the main menu
		Application.LoadLevel(0);
	}
}
