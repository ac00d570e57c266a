using UnityEngine;

/// <summary>
/// Reward counters. The match code counts events; Check grants each reward once, when its counter
/// reaches the goal in the table below.
/// </summary>
public class StarRewardScript
{
	/// <summary>
	/// Named counters 0-6. The match code uses the rest by number: 7-12 missions cleared,
	/// 17 split made, 18-28 named leaves made, 29 dutchman; 13-16 are unused.
	/// </summary>
	public enum Info
	{
		DoubleStrike,
		ExtraStrike,
		Over100,
		Over150,
		Over200,
		Over250,
		NormalPerfect,
	}

	public const int RewardNumber = 30;

	public class Counter
	{
		public int[] count = new int[RewardNumber];
		public bool[] got = new bool[RewardNumber];
	}

	public Counter counter = new Counter();

	/// <summary>
	/// { goal, tickets } per counter; a goal of 0 means no reward.
	/// </summary>
	readonly int[,] rewardTable = new int[RewardNumber, 2] {
		{ 10, 3 },	// 0 turkey
		{ 10, 2 },	// 1 double
		{ 1, 1 },	// 2 over 100
		{ 1, 2 },	// 3 over 150
		{ 1, 3 },	// 4 over 200
		{ 1, 5 },	// 5 over 250
		{ 1, 10 },	// 6 perfect
		{ 1, 1 },	// 7 missions cleared
		{ 5, 2 },	// 8
		{ 10, 3 },	// 9
		{ 20, 5 },	// 10
		{ 30, 5 },	// 11
		{ 50, 10 },	// 12
		{ 0, 0 },	// 13 unused
		{ 0, 0 },	// 14 unused
		{ 0, 0 },	// 15 unused
		{ 0, 0 },	// 16 unused
		{ 1, 2 },	// 17 split made
		{ 1, 2 },	// 18 baby split
		{ 1, 2 },	// 19 sleeper
		{ 1, 2 },	// 20 dime store
		{ 1, 2 },	// 21 christmas tree
		{ 1, 3 },	// 22 big four
		{ 1, 2 },	// 23 cincinnati
		{ 1, 3 },	// 24 big five
		{ 1, 2 },	// 25 lily
		{ 1, 3 },	// 26 grandma's teeth
		{ 1, 2 },	// 27 trapezoid
		{ 1, 2 },	// 28 snake eye
		{ 1, 5 },	// 29 dutchman
	};

	PersonalInfo personalInfo;

	public StarRewardScript(PersonalInfo personalInfo)
	{
		this.personalInfo = personalInfo;
	}

	public void Check()
	{
		for(int i = 0; i < RewardNumber; i++)
		{
			int goal = rewardTable[i, 0];
			if(goal > 0 && !counter.got[i] && counter.count[i] >= goal)
			{
				counter.got[i] = true;
				personalInfo.ticket += rewardTable[i, 1];
			}
		}
	}

	public void Save()
	{
		for(int i = 0; i < RewardNumber; i++)
		{
			PlayerPrefs.SetInt("RewardCount" + i, counter.count[i]);
			PlayerPrefs.SetInt("RewardGot" + i, counter.got[i] ? 1 : 0);
		}
	}

	public void Load()
	{
		for(int i = 0; i < RewardNumber; i++)
		{
			counter.count[i] = PlayerPrefs.GetInt("RewardCount" + i, 0);
			counter.got[i] = PlayerPrefs.GetInt("RewardGot" + i, 0) == 1;
		}
	}
}
