/*
 * These tests play scripted matches through Start to check a killing burst, the round limit with
 * its winner screen, and how a burst uses ammo. The last test drives StatTracker directly, using
 * controllers on inactive objects, to check how the game winner is ranked.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
	[Fact]
	public void A_burst_kills_the_player_in_front_and_hides_its_reticle()
	{
		// Three pads make three players. Triggers start released and are pressed later, after the
		// players are placed.
		Start.Boot("pad 1 RightTrigger 0", "pad 2 RightTrigger 0", "pad 3 RightTrigger 0", "load 1", "frames 2");
		Start.PlaceInFront("Player 1", "Player 2");
		// The victim's camera is fetched before the shot because Player 2 no longer exists
		// afterwards. The camera is then expected under Player 1's transform.
		GameObject victimCamera = GameObject.Find("Player 2").GetComponentsInChildren<Camera>()[0].gameObject;
		string log = Start.Run("pad 1 RightTrigger 1", "frames 1");

		Assert.Contains("Player 2 was killed by Player 1", log);
		Assert.Null(GameObject.Find("Player 2"));
		Assert.Same(GameObject.Find("Player 1").transform, victimCamera.transform.parent);
		Assert.False(victimCamera.GetComponent<GetReticule>().reticule.activeSelf);
		Assert.Equal(1, Start.Get<Xbox360ControllerLook>("Player 1").GetKillCount());
		Rigidbody body = GameObject.Find("Ragdoll(Clone)").transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>();
		// The ragdoll must be thrown along the killer's facing, faster than 90.
		Assert.True(Vector3.Dot(body.velocity, GameObject.Find("Player 1").transform.forward) > 90);
		Assert.Contains(GameObject.Find("SoundController").GetComponents<AudioSource>(), s => s.clip.name == "MachineGun" && s.isPlaying);
		// Three players: two still stand, so the round goes on.
		Assert.NotNull(GameObject.Find("Player 3"));
	}

	[Fact]
	public void The_rounds_run_to_the_limit_then_the_winner_screen_shows_the_winner()
	{
		// With two players and a limit of 2, each kill ends a round, so two kills end the game.
		Start.Boot("set Variables RoundLimit 2", "pad 1 RightTrigger 0", "pad 2 RightTrigger 0", "load 1", "frames 2");
		ConstantVariables vars = Start.Get<ConstantVariables>("Variables");
		Start.PlaceInFront("Player 1", "Player 2");
		Start.Run("pad 1 RightTrigger 1", "frames 1", "pad 1 RightTrigger 0");

		// Round two: the victim is back at a spawn point with its own camera and reticle.
		GameObject victim = GameObject.Find("Player 2");
		Camera victimCamera = victim.GetComponentsInChildren<Camera>().Single();
		Assert.True(victimCamera.GetComponent<GetReticule>().reticule.activeSelf);

		Start.Run("frames 60");
		Start.PlaceInFront("Player 1", "Player 2");
		// The second kill reaches the round limit, so the winner screen must be filled within
		// these two frames.
		Start.Run("pad 1 RightTrigger 1", "frames 2");

		Assert.Equal("Player 1", Start.Get<Text>("WinnerName").text);
		Assert.Equal("2 kills", Start.Get<Text>("WinnerKills").text);
		// The values are name, kills and rounds: Player 1 won both rounds with one kill each.
		Assert.Equal(new[] { "Player 1 2 2", "Player 2 0 0" }, vars.players.Select(p => p.name + " " + p.kills + " " + p.rounds));
	}

	[Fact]
	public void A_burst_spends_three_rounds_and_locks_the_gun_until_it_ends()
	{
		Start.Boot("pad 1 RightTrigger 1", "load 1", "frames 2");
		Xbox360Shoot gun = GameObject.Find("Player 1").GetComponentsInChildren<Xbox360Shoot>()[0];
		// Two frames in, the first burst has already taken three of the 42 rounds.
		Assert.Equal(39, gun.GetAmmo());
		Start.Run("frames 40");
		// Forty frames later the count has not changed, because the gun stays locked while the
		// burst runs.
		Assert.Equal(39, gun.GetAmmo());
		Start.Run("frames 10");
		// The next burst then takes another three rounds.
		Assert.Equal(36, gun.GetAmmo());
		// 42 rounds make 14 bursts, then the gun is dry.
		Start.Run("frames 900");
		Assert.Equal(0, gun.GetAmmo());
	}

	/// <summary>
	/// The object is deactivated before AddComponent so that the stub does not wake the controller.
	/// The kill count is raised by calling UpdateKillCount once per kill.
	/// </summary>
	static Xbox360ControllerLook Look(InputDevice device, int kills)
	{
		GameObject player = new GameObject("Look");
		player.SetActive(false);
		Xbox360ControllerLook look = player.AddComponent<Xbox360ControllerLook>();
		look.Device = device;
		for (int i = 0; i < kills; i++) look.UpdateKillCount();
		return look;
	}

	[Fact]
	public void The_game_winner_has_most_rounds_then_most_kills_then_came_first()
	{
		Program.Boot();
		InputDevice[] pads = { new InputDevice(), new InputDevice(), new InputDevice() };
		// Players are named in pad order, so pads[0] is Player 1 and pads[2] is Player 3.
		StatTracker stats = new StatTracker(new ArrayList(pads));
		stats.FindRoundWinner(pads[2]);
		stats.UpdatePlayerKills(new List<Xbox360ControllerLook> { Look(pads[0], 3) });
		// Player 3 has one round and no kills, and Player 1 has three kills and no rounds. Rounds
		// rank first, so Player 3 wins.
		Assert.Equal("Player 3", stats.FindGameWinner().name);

		stats.FindRoundWinner(pads[0]);
		// Both now have one round, and Player 1 wins on kills, 3 to 0.
		Assert.Equal("Player 1", stats.FindGameWinner().name);

		// Kills are the controller's running total, so they replace the last count.
		stats.UpdatePlayerKills(new List<Xbox360ControllerLook> { Look(pads[2], 3), Look(pads[0], 3) });
		Assert.Equal(new[] { 3, 0, 3 }, stats.players.Select(p => p.kills));
		// Players 1 and 3 now tie on one round and three kills, so the earlier player, Player 1,
		// wins.
		Assert.Equal("Player 1", stats.FindGameWinner().name);
	}
}
