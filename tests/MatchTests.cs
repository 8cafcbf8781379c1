using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
	[Fact]
	public void A_burst_kills_the_player_in_front_and_hides_its_reticle()
	{
		Start.Boot("pad 1 RightTrigger 0", "pad 2 RightTrigger 0", "pad 3 RightTrigger 0", "load 1", "frames 2");
		Start.PlaceInFront("Player 1", "Player 2");
		GameObject victimCamera = GameObject.Find("Player 2").GetComponentsInChildren<Camera>()[0].gameObject;
		string log = Start.Run("pad 1 RightTrigger 1", "frames 1");

		Assert.Contains("Player 2 was killed by Player 1", log);
		Assert.Null(GameObject.Find("Player 2"));
		Assert.Same(GameObject.Find("Player 1").transform, victimCamera.transform.parent);
		Assert.False(victimCamera.GetComponent<GetReticule>().reticule.activeSelf);
		Assert.Equal(1, Start.Get<Xbox360ControllerLook>("Player 1").GetKillCount());
		Rigidbody body = GameObject.Find("Ragdoll(Clone)").transform.GetChild(0).GetChild(0).GetComponent<Rigidbody>();
		Assert.True(Vector3.Dot(body.velocity, GameObject.Find("Player 1").transform.forward) > 90);
		Assert.Contains(GameObject.Find("SoundController").GetComponents<AudioSource>(), s => s.clip.name == "MachineGun" && s.isPlaying);
		// Three players: two still stand, so the round goes on.
		Assert.NotNull(GameObject.Find("Player 3"));
	}

	[Fact]
	public void The_rounds_run_to_the_limit_then_the_winner_screen_shows_the_winner()
	{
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
		Start.Run("pad 1 RightTrigger 1", "frames 2");

		Assert.Equal("Player 1", Start.Get<Text>("WinnerName").text);
		Assert.Equal("2 kills", Start.Get<Text>("WinnerKills").text);
		Assert.Equal(new[] { "Player 1 2 2", "Player 2 0 0" }, vars.players.Select(p => p.name + " " + p.kills + " " + p.rounds));
	}
}
