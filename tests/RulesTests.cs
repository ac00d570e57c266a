using UnityEngine;
using Xunit;

/// <summary>
/// The scoring and pin rules a match rests on, called as GameScript calls them.
/// </summary>
public class RulesTests : EngineTest
{
	const int All = 1023;

	/// <summary>
	/// Fallen-pin mask with only these pins (numbers 1-10) standing.
	/// </summary>
	static int Leaving (params int[] standing)
	{
		int fall = All;
		foreach (int pin in standing) {
			fall &= ~(1 << (pin - 1));
		}
		return fall;
	}

	static bool IsSplit (PinsScript pins, params int[] standing)
	{
		pins.ResetPins (true, Leaving (standing), 0);
		return pins.IsSplit ();
	}

	[Fact]
	public void SplitNeedsTheHeadPinDownAndStandingPinsApart ()
	{
		PinsScript pins = Scenes.BuildGameMatch ().pinsObject.GetComponent<PinsScript> ();
		Assert.True (IsSplit (pins, 4, 10));
		Assert.True (IsSplit (pins, 2, 7));
		Assert.True (IsSplit (pins, 4, 5));
		Assert.False (IsSplit (pins, 7));
		Assert.False (IsSplit (pins, 1, 7, 10));
		Assert.False (IsSplit (pins, 3, 5, 9));
		// A sleeper: 8 straight behind 2.
		Assert.False (IsSplit (pins, 2, 8));
	}

	/// <summary>
	/// count throws of these pins, then the tail.
	/// </summary>
	static int[] Repeat (int pins, int count, params int[] tail)
	{
		int[] throws = new int[count + tail.Length];
		for (int i = 0; i < count; i++) {
			throws [i] = pins;
		}
		tail.CopyTo (throws, count);
		return throws;
	}

	/// <summary>
	/// A game scored as GameScript does: each throw passes the pins down in the current rack, then Next.
	/// </summary>
	static Score Play (params int[] throws)
	{
		Score score = new Score ();
		score.SetLastFrameNumber (10, true);
		int rack = 0;
		foreach (int pins in throws) {
			int frame = score.currentFrame;
			bool reset = false;
			score.AddPoint (rack + pins, 0, 0, 0, false, ref reset);
			score.Next ();
			rack = (reset || score.currentFrame != frame) ? 0 : rack + pins;
		}
		return score;
	}

	[Fact]
	public void GameScoresStrikesSparesAndTheTenthFrame ()
	{
		Score mixed = Play (10, 7, 3, 9, 0);
		Assert.Equal (new[] { 20, 39, 48 }, new[] { mixed.framesScore [0].framePoint, mixed.framesScore [1].framePoint, mixed.framesScore [2].framePoint });
		Score perfect = Play (Repeat (10, 12));
		Assert.Equal (300, perfect.totalPoint);
		Assert.True (perfect.endScore);
		// The pink-pin streak (2 a strike) still holds after the last ball.
		Assert.Equal (24, perfect.currentPinkPins);
		Assert.Equal (150, Play (Repeat (5, 21)).totalPoint);

		Score strikeSpare = Play (Repeat (0, 18, 10, 3, 7));
		Assert.Equal (20, strikeSpare.totalPoint);
		Assert.Equal (20, strikeSpare.totalSparePins);
		Assert.Equal (50, strikeSpare.totalStrikePins);
		// 3, 7, 3: one spare; the third ball is on a fresh rack.
		Score spare = Play (Repeat (0, 18, 3, 7, 3));
		Assert.Equal (13, spare.totalPoint);
		Assert.Equal (20, spare.totalSparePins);
		Assert.True (spare.endScore);
	}

	[Fact]
	public void RewardGrantsItsTicketsOnce ()
	{
		StarRewardScript reward = GlobalScript.Instance.starReward;
		reward.counter.count [(int)StarRewardScript.Info.DoubleStrike] = 10;	// goal 10: 3 tickets
		reward.counter.count [(int)StarRewardScript.Info.ExtraStrike] = 9;	// one short of its goal
		reward.counter.count [13] = 5;	// unused: no reward
		reward.Check ();
		reward.Check ();
		Assert.Equal (3, GlobalScript.Instance.personalInfo.ticket);
	}

	/// <summary>
	/// A first ball leaving these pins standing.
	/// </summary>
	static Score Leave (params int[] standing)
	{
		Score score = new Score ();
		bool reset = false;
		score.AddPoint (10 - standing.Length, 0, 0, Leaving (standing), false, ref reset);
		return score;
	}

	[Fact]
	public void NamedLeavesAndTheirSparePoints ()
	{
		Assert.Equal (Score.NamedPins.BabySplit, Leave (2, 7).GetNamedFallFlag ());
		Assert.Equal (Score.NamedPins.Sleeper, Leave (2, 8).GetNamedFallFlag ());
		Assert.Equal (Score.NamedPins.None, Leave (4, 10).GetNamedFallFlag ());
		// A baby split made into a spare earns its 200 split points.
		Score made = Leave (2, 7);
		bool reset = false;
		made.AddPoint (10, 0, 0, All, false, ref reset);
		Assert.Equal (200, made.totalSplitPins);
		// Tenth frame: a strike, then 7-10 left and made: the third ball sees the split it made.
		Score tenth = Play (Repeat (0, 18, 10));
		tenth.AddPoint (8, 0, 0, Leaving (7, 10), true, ref reset);
		tenth.AddPoint (10, 0, 0, All, false, ref reset);
		Assert.True (tenth.IsSplited ());
	}
}
