using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The settings and the last winner, on the object tagged Variables that outlives level loads.
/// Settings are floats, as the menu's sliders set them.
/// </summary>
public class ConstantVariables : MonoBehaviour {
	public float TerrianGenWidth = 100;
	public float TerrianGenHeight = 100;
	public float TerrianGenHeightScale = 1.2f;
	public float buildingThresh = 0.35f;
	public float musicVolume = 100;
	public float soundVolume = 100;
	public float RoundLimit = 3;
	public float BotNumbers = 0;

	public string winnerName = "";
	public int winKills;
	public List<PlayerObject> players = new List<PlayerObject>();
}
