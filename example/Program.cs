/*
 * Plays a two-player match by computer, from the home menu to the result scene, and prints what
 * happens. Main registers the scene builders, loads HomeMenu, clicks through VS, Watch and the two
 * Decide buttons, then steps frames until GameMatch is active. In each match frame it prints any
 * new message text. When the current player enters the Throw state, it draws the knocked pins with
 * Knock and passes them to Scenes.Roll; when that state ends, it prints every score label. It
 * returns 0 once GameResult is active, and 1 if FrameCap frames pass first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: home menu -> VS -> Watch -> stage select -> a two-player match played by the
/// computer to the result scene, printing each message and score sheet.
/// </summary>
public static class Program
{
	const int Seed = 7;
	const int FrameCap = 200000;

	public static int Main ()
	{
		System.Console.WriteLine ("Title: the start check stays in force and refuses here, so the example begins behind it, at the home scene.");
		// Both generators get the same seed, so the engine's draws and Knock's draws repeat from
		// run to run.
		Random.InitState (Seed);
		System.Random random = new System.Random (Seed);
		// Registering before the first LoadScene lets OnSceneLoaded build HomeMenu's objects as
		// that scene loads.
		Scenes.Register ();

		// HomeMenu.Start builds the global objects (fade, menu music, message box).
		SceneManager.LoadScene ("HomeMenu");
		EngineHost.Frames (2);
		Click ("HomeMenu/Bottom Menu/VS Button");
		Click ("HomeMenu/VSSelect/Watch Button");
		Click ("HomeMenu/P1Select/Decide Button");
		Click ("HomeMenu/StageSelect/Decide Button");
		int frame = 0;
		// frame is not reset afterwards, so the frames spent waiting here count toward FrameCap in
		// the match loop.
		while (SceneManager.GetActiveScene ().name != "GameMatch" && frame++ < 1000) {
			EngineHost.Frame ();
		}
		System.Console.WriteLine ("Match loaded: stage " + (GlobalScript.Instance.matchInfo.stageIndex + 1) + ", " + GlobalScript.Instance.matchInfo.playerNumber + " players, both by computer.");

		// A tap once the stage introduction plays skips it.
		EngineHost.Frames (3);
		Input.PressButton ("Fire1");

		GameScript game = GameObject.Find ("MatchMaker").GetComponent<GameScript> ();
		GameMatchUI ui = GameObject.Find ("GameMatchUI").GetComponent<GameMatchUI> ();
		string message = "";
		bool rolled = false;
		for (; frame < FrameCap; frame++) {
			EngineHost.Frame ();
			if (SceneManager.GetActiveScene ().name == "GameResult") {
				System.Console.WriteLine ("Result scene:");
				Score[] scores = GlobalScript.Instance.matchInfo.resultScores;
				for (int i = 0; i < scores.Length; i++) {
					System.Console.WriteLine ("  " + (i + 1) + "P total " + scores [i].totalPoint);
				}
				return 0;
			}

			// Only a change is printed; an emptied label updates the tracked text but prints
			// nothing.
			if (ui.messageLabel.text != message) {
				message = ui.messageLabel.text;
				if (!string.IsNullOrEmpty (message)) {
					System.Console.WriteLine ("  message: " + message);
				}
			}

			PlayerInfo player = game.playersInfo [game.currentPlayerIndex] as PlayerInfo;
			// rolled allows one roll per Throw state and is cleared in the branch below once the
			// state moves on.
			if (player.state == PlayerInfo.State.Throw && !rolled) {
				rolled = true;
				int knock = Knock (random, Scenes.StandingMask ());
				// Knock returns -1 for a gutter, and Roll then gets an empty mask with gutter set.
				bool gutter = (knock < 0);
				System.Console.WriteLine ((game.currentPlayerIndex + 1) + "P frame " + (player.score.currentFrame + 1) + ": " + (gutter ? "gutter" : Count (knock) + " down"));
				Scenes.Roll (player.ballObject.GetComponent<BallScript> (), gutter ? 0 : knock, gutter);
			} else if (player.state != PlayerInfo.State.Throw && rolled) {
				// Scored this frame.
				rolled = false;
				foreach (UILabel label in ui.scoreLabels) {
					System.Console.WriteLine (label.text);
				}
			}
		}
		System.Console.WriteLine ("Frame cap reached.");
		return 1;
	}

	static void Click (string path)
	{
		Scenes.Click (path);
		// Stepping one frame after each click lets the screen change take effect, since the next
		// Find sees only active objects.
		EngineHost.Frame ();
	}

	/// <summary>
	/// Pins knocked among the standing ones, or -1 for a gutter ball.
	/// </summary>
	static int Knock (System.Random random, int standing)
	{
		double roll = random.NextDouble ();
		// Odds: a roll under 0.05 is a gutter, 0.05 to 0.3 knocks every standing pin, and
		// otherwise each standing pin falls with chance 0.7; with all ten standing and a roll of
		// 0.2, the result is 0x3FF.
		if (roll < 0.05) {
			return -1;
		}
		if (roll < 0.3) {
			return standing;
		}
		int knock = 0;
		for (int i = 0; i < 10; i++) {
			if ((standing & (1 << i)) != 0 && random.NextDouble () < 0.7) {
				knock |= 1 << i;
			}
		}
		return knock;
	}

	static int Count (int mask)
	{
		int count = 0;
		// Adds the low bit, then shifts; mask 0b1011 gives 3, and masks from Knock are never
		// negative, so the loop ends.
		for (; mask != 0; mask >>= 1) {
			count += mask & 1;
		}
		return count;
	}
}
