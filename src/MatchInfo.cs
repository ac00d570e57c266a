/*
 * Holds one match's settings, shared through GlobalScript.Instance. It stores per-player AI,
 * character and anger arrays sized to MaxPlayerNumber, an optional mission, the result scores and
 * a pending menu jump.
 */
using UnityEngine;

public class MatchInfo
{
	public int playerNumber;
	public bool[] playerAI;
	public int[] playersCharactorIndex;
	public bool[] playerAnger;
	public Score[] resultScores;
	public bool settedFlag;

	public int stageIndex;

	public MissionInfo missionInfo;

	public enum GotoMenu
	{
		Nothing,
		ResultMenu,
		HomeMenu,
	}

	public GotoMenu gotoMenu;

	public MatchInfo ()
	{
		playerAI = new bool[ConstantValues.MaxPlayerNumber];
		playersCharactorIndex = new int[ConstantValues.MaxPlayerNumber];
		playerAnger = new bool[ConstantValues.MaxPlayerNumber];
	}

	/// <summary>
	/// Only player 0's AI flag is cleared here. missionInfo is cleared only when withMission is
	/// true.
	/// </summary>
	public void Reset (bool withMission)
	{
		settedFlag = true;

		playerNumber = 1;
		playerAI [0] = false;
		if (withMission) {
			missionInfo = null;
		}
		gotoMenu = GotoMenu.Nothing;
	}
}
