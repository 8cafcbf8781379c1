/*
 * Keeps one PlayerObject per input device and turns round and kill results into a game winner.
 * Players are numbered from 1 in the order the device list gives them, and later calls find a
 * player by matching its device.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;

public class StatTracker {

	public List<PlayerObject> players;
    public string currentWinner;

    public StatTracker(ArrayList devices)
    {
        players = new List<PlayerObject>();
        int i = 1;
        foreach (InputDevice d in devices)
        {
            PlayerObject plyr = new PlayerObject(d, i);
            players.Add(plyr);
            i++;
        }
        currentWinner = string.Empty;
    }

    public void UpdatePlayerKills(List<Xbox360ControllerLook> xboxPlayers)
    {
        foreach (Xbox360ControllerLook ctrl in xboxPlayers)
        {
            foreach (PlayerObject player in players)
            {
                // The first matching player takes the count; a controller with no matching player
                // is ignored.
                if (ctrl.Device == player.device)
                {
                    player.UpdateKills(ctrl.GetKillCount());
                    break;
                }
            }
        }
    }

    public void FindRoundWinner(InputDevice device)
    {
        foreach (PlayerObject p in players)
        {
            if (p.device.Equals(device))
            {
                p.UpdateRoundWins();
                break;
            }
        }
    }

    public PlayerObject FindGameWinner()
    {
        // Throws on an empty list. Most rounds wins, kills break a tie, and a full tie keeps the
        // earlier player: A with 2 rounds and 5 kills against B with 2 and 7 gives B.
        PlayerObject current = players[0];
        foreach (PlayerObject p in players)
        {
            if (p.rounds > current.rounds)
                current = p;
            else if (p.rounds == current.rounds && p.kills > current.kills)
                current = p;
        }
        return current;
    }

}
