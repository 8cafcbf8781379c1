using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;

namespace MultiplayerBasicExample
{
	/// <summary>
	/// Runs the match on the Ground object, after TerrainGeneration: a player per attached pad, a new
	/// arena each round, and the winner screen once RoundLimit rounds are won.
	/// </summary>
	public class PlayerManager : MonoBehaviour
	{
		public GameObject playerPrefab;
		TerrainGeneration terrain;
		ConstantVariables vars;
		StatTracker stats;
		List<Xbox360ControllerLook> players = new List<Xbox360ControllerLook>();
		int round;

		void Start()
		{
			terrain = GetComponent<TerrainGeneration>();
			vars = GameObject.FindGameObjectWithTag("Variables").GetComponent<ConstantVariables>();
			stats = new StatTracker(new ArrayList(InputManager.Devices));
			// One player per pad, made once and kept across rounds.
			foreach (PlayerObject p in stats.players)
			{
				GameObject player = Instantiate(playerPrefab);
				player.name = p.name;
				Xbox360ControllerLook look = player.GetComponent<Xbox360ControllerLook>();
				look.Device = p.device;
				players.Add(look);
			}
			StartRound();
		}

		void StartRound()
		{
			terrain.Generate();
			Stack<Vector3> spawns = terrain.getSpawnStack();
			foreach (Xbox360ControllerLook look in players)
			{
				look.Respawn(spawns.Pop());
			}
		}

		/// <summary>
		/// Called after each kill: the last player standing wins the round.
		/// </summary>
		public void UpdateAlivePlayers()
		{
			Xbox360ControllerLook survivor = null;
			foreach (Xbox360ControllerLook look in players)
			{
				if (look.gameObject.activeSelf)
				{
					if (survivor != null) return;
					survivor = look;
				}
			}
			stats.UpdatePlayerKills(players);
			stats.FindRoundWinner(survivor.Device);
			round++;
			if (round < vars.RoundLimit)
			{
				terrain.DestroyLevel();
				StartRound();
				return;
			}
			PlayerObject winner = stats.FindGameWinner();
			vars.winnerName = winner.name;
			vars.winKills = winner.kills;
			vars.players = stats.players;
			Application.LoadLevel(2);
		}
	}
}
