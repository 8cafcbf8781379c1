/*
 * Checks the main menu scene by driving it with typed commands through Start and reading back
 * scene objects, component values and captured console output. Each test boots a fresh menu, so it
 * does not rely on state left by another test. The tests cover panel transitions, settings labels,
 * the orbiting camera, the sound sources and the winner-to-stat-board-to-menu sequence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void A_panel_turns_in_while_the_last_one_turns_out_and_exit_quits()
	{
		// The boot log is kept because the test expects the name of the panel being switched to to
		// appear in it.
		string log = Start.Boot("frames 1", "send Menu ChangePanel 1", "frames 20");
		Assert.Contains("OptionsPanel (UnityEngine.GameObject)", log);
		Transform options = GameObject.Find("OptionsPanel").transform;
		// After 21 frames both panels still exist, so the old panel turns out while the new one
		// turns in; by 41 frames the old one is gone.
		Assert.NotNull(GameObject.Find("MainMenuPanel"));
		Start.Run("frames 20");
		Assert.Null(GameObject.Find("MainMenuPanel"));
		// Both angles must be within 0 to 5 degrees, so the incoming panel has finished turning to
		// face forward.
		Assert.InRange(options.localEulerAngles.x, 0, 5);
		Assert.InRange(options.localEulerAngles.y, 0, 5);

		Start.Run("send Menu ChangePanel 0", "frames 40");
		Assert.Null(GameObject.Find("OptionsPanel"));
		// Once both panels are gone after going back to panel 0, the test expects Program.Run to
		// return false for the exit click.
		Assert.False(Program.Run("send ExitButton onClick"));
	}

	[Fact]
	public void Settings_labels_show_the_variables_in_their_formats()
	{
		Start.Boot("set Variables buildingThresh 0.456", "set Variables soundVolume 87.9", "frames 1", "send Menu ChangePanel 3", "frames 2", "send Menu ChangePanel 1", "frames 1");
		// BuildingThresh 0.456 shows as "0.46" (two places), while the untouched defaults show as
		// "1.20", "3" and "0".
		Assert.Equal(new[] { "100", "100", "0.46", "1.20", "3", "0" }, new[] { "Width", "Height", "BuildingThresh", "HeightScale", "Rounds", "Bots" }.Select(s => Start.Get<Text>(s + "Label").text));
		// Sound volume 87.9 shows as "87": the label drops the fraction rather than rounding it.
		Assert.Equal("87", Start.Get<Text>("SoundLabel").text);
		Assert.Equal("100", Start.Get<Text>("MusicLabel").text);
	}

	[Fact]
	public void The_camera_orbits_and_the_settings_and_sound_outlive_the_level_load()
	{
		Start.Boot("frames 1");
		Transform camera = GameObject.Find("Main Camera").transform;
		Vector3 centre = new Vector3(169, -46.5f, 185), start = camera.position - centre;
		Canvas canvas = Start.Get<Canvas>("Canvas");
		Start.Run("frames 90");
		Assert.Same(camera.GetComponent<Camera>(), canvas.worldCamera);
		Assert.Equal(0.35f, canvas.planeDistance);
		// 20 degrees a second, 91 frames in.
		Assert.Equal(20 * 91 / 60f, camera.eulerAngles.y, 2);
		Assert.Equal(start.magnitude, (camera.position - centre).magnitude, 3);

		ConstantVariables vars = Start.Get<ConstantVariables>("Variables");
		Start.Run("load 1");
		Assert.Null(GameObject.Find("Menu"));
		// The same Variables component outlives "load 1", and so does the SoundController, while
		// the Menu object does not.
		Assert.Same(vars, Start.Get<ConstantVariables>("Variables"));
		Assert.NotNull(GameObject.Find("SoundController"));
	}

	static AudioSource[] Sources()
	{
		return GameObject.Find("SoundController").GetComponents<AudioSource>();
	}

	[Fact]
	public void Sounds_reuse_idle_sources_and_follow_the_volume_settings()
	{
		// Volumes of 60 and 200 are expected to give 0.2 on an effect source and 0.5 on the music
		// source.
		Start.Boot("set Variables soundVolume 60", "set Variables musicVolume 200", "frames 1");
		SoundManager sound = Start.Get<SoundManager>("GuiController");
		Assert.Equal(0.5f, Sources()[0].volume);

		sound.playSound(SoundManager.SoundEffects.Explode, false);
		sound.playSound(SoundManager.SoundEffects.Explode, false);
		// Two non-repeating Explode calls share source 1, leaving the third source empty, while
		// source 0 keeps playing "Spacearray".
		Assert.Equal(new[] { "Spacearray", "Explode", null }, Sources().Select(s => s.clip?.name));
		Assert.Equal(0.2f, Sources()[1].volume, 4);

		// With every source busy, a repeat gets a source of its own.
		sound.playSound(SoundManager.SoundEffects.Explode, true);
		sound.playSound(SoundManager.SoundEffects.Explode, true);
		Assert.Equal(4, Sources().Count(s => s.isPlaying));

		// Once a clip has played, its source is idle again.
		Start.Run("frames 100");
		// After 100 frames the Explode clip has ended, so GunShot reuses source 1 instead of
		// taking a new one.
		sound.playSound(SoundManager.SoundEffects.GunShot, false);
		Assert.Equal("GunShot", Sources()[1].clip.name);

		Start.Run("send GuiController StopSound");
		Assert.False(Sources()[0].isPlaying);
	}

	[Fact]
	public void The_winner_screen_shows_the_winner_then_the_stat_board_then_the_menu()
	{
		Start.Boot();
		ConstantVariables vars = Start.Get<ConstantVariables>("Variables");
		vars.winnerName = "Player 2";
		vars.winKills = 4;
		// Only the second player has kills, matching winKills of 4.
		vars.players = new List<PlayerObject> { new PlayerObject(null, 1), new PlayerObject(null, 2) };
		vars.players[1].kills = 4;
		Start.Run("load 2", "frames 1");
		Assert.Equal("Player 2", Start.Get<Text>("WinnerName").text);
		Assert.Equal("4 kills", Start.Get<Text>("WinnerKills").text);
		// The winner screen clears winnerName after reading it.
		Assert.Equal("", vars.winnerName);
		Transform camera = Camera.main.transform;
		Vector3 from = camera.position;

		Start.Run("frames 239");
		// After 240 frames the stat board has not appeared yet; GameObject.Find returns only
		// active objects.
		Assert.Null(GameObject.Find("StatPlayer1"));
		// The camera moves forward 10 units a second: 10 × 239 / 60 ≈ 39.83 along z.
		Assert.Equal(10 * 239 / 60f, camera.position.z - from.z, 2);
		// Turned, it still moves along its own forward.
		camera.rotation = Quaternion.Euler(0, 90, 0);
		from = camera.position;
		Start.Run("frames 1");
		// Turned 90 degrees about y, its forward is +x, so one frame moves it 10 / 60 ≈ 0.167
		// along x.
		Assert.Equal(10 / 60f, camera.position.x - from.x, 3);
		Assert.False(Start.Get<Canvas>("WinnerCanvas").enabled);
		Assert.True(Start.Get<Canvas>("StatCanvas").enabled);
		// Each stat line lists name, kills and rounds; slots beyond the player count are disabled.
		Assert.Equal("Player 1\nKills: 0\nRounds: 0", Start.Get<Text>("StatPlayer1").text);
		Assert.Equal("Player 2\nKills: 4\nRounds: 0", Start.Get<Text>("StatPlayer2").text);
		Assert.True(Start.Get<Text>("StatPlayer2").enabled);
		Assert.False(Start.Get<Text>("StatPlayer3").enabled);

		Start.Run("frames 360");
		Assert.NotNull(GameObject.Find("Menu"));
		// Unlike an ordinary level load, returning to the menu here gives a new Variables
		// component.
		Assert.NotSame(vars, Start.Get<ConstantVariables>("Variables"));
	}
}
