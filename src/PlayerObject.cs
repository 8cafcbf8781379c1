/*
 * Holds one player's tally for an InControl input device: kill count, round wins, and a name
 * numbered from the constructor argument.
 */
using UnityEngine;
using InControl;

public class PlayerObject
{
    public InputDevice device;
    public int kills;
    public int rounds;
    public string name;
    public int nameNum;

    public PlayerObject(InputDevice dev, int num)
    {
        device = dev;
        kills = 0;
        rounds = 0;
        name = "Player " + num;
        nameNum = num;
    }

    public void UpdateKills(int newKills)
    {
        kills = newKills;
    }

    public void UpdateRoundWins()
    {
        rounds++;
    }
}
