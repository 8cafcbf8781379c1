/*
 * Shows one value from the shared settings object in this object's Text label, chosen by element
 * and refreshed every frame so changes made elsewhere appear at once. Start looks the settings up
 * by the Variables tag, so that tagged object must exist when this starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetSettingNumber : MonoBehaviour {
	public enum SettingsElements
	{
		Width,
		Height,
		BuildingThresh,
		HeightScale,
		Music,
		Sound,
		Rounds,
		Bots
	}
	public SettingsElements element;
	Text text;
	ConstantVariables vars;
	// Use this for initialization
	void Start () {
		vars = GameObject.FindGameObjectWithTag("Variables").GetComponent<ConstantVariables>();
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		string label = "";
		switch(element){
		case SettingsElements.Sound:
			// Casting to int drops the fraction, so a volume of 7.9 shows as 7.
			label = ((int)vars.soundVolume).ToString();
			break;
		case SettingsElements.Music:
			label = ((int)vars.musicVolume).ToString();
			break;
		case SettingsElements.BuildingThresh:
			// Two decimals, so 0.456 shows as 0.46.
			label = vars.buildingThresh.ToString("0.00");
			break;
		case SettingsElements.HeightScale:
			label = vars.TerrianGenHeightScale.ToString("0.00");
			break;
		case SettingsElements.Width:
			label = ((int)vars.TerrianGenWidth).ToString();
			break;
		case SettingsElements.Height:
			label = ((int)vars.TerrianGenHeight).ToString();
			break;
		case SettingsElements.Rounds:
			label = ((int)vars.RoundLimit).ToString();
			break;
		case SettingsElements.Bots:
			label = ((int)vars.BotNumbers).ToString();
			break;
		}
		text.text = label;
	}
}
