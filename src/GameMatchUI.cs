using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Match UI: the message line, each player's score sheet and the menu button.
/// </summary>
public class GameMatchUI : MonoBehaviour
{
	public UILabel messageLabel;
	public UILabel[] scoreLabels;
	public MenuWindow menuWindow;
	// Seconds each message stays on the label.
	public float messageShowTime = 1.0f;

	private Queue<string> messageQueue = new Queue<string> ();
	private float messageTime = 0.0f;

	void Update ()
	{
		if (messageTime <= 0.0f) {
			return;
		}
		messageTime -= Time.deltaTime;
		if (messageTime <= 0.0f) {
			ShowNextMessage ();
		}
	}

	/// <summary>
	/// Messages wait in turn; the first one shows at once when the label is free.
	/// </summary>
	public void HelloMessage (string text)
	{
		messageQueue.Enqueue (text);
		if (messageTime <= 0.0f) {
			ShowNextMessage ();
		}
	}

	private void ShowNextMessage ()
	{
		string text = "";
		if (messageQueue.Count > 0) {
			text = messageQueue.Dequeue ();
			messageTime = messageShowTime;
		}
		if (messageLabel != null) {
			messageLabel.text = text;
		}
	}

	public void Hide ()
	{
		ButtonSuport.SetUIActive (gameObject, false);
	}

	public void Show ()
	{
		ButtonSuport.SetUIActive (gameObject, true);
	}

	/// <summary>
	/// Writes every player's score sheet onto that player's label.
	/// </summary>
	public static void CurrentUpdates ()
	{
		GameObject matchMaker = GameObject.Find ("MatchMaker");
		GameObject uiObject = GameObject.Find ("GameMatchUI");
		if (matchMaker == null || uiObject == null) {
			return;
		}
		GameScript gameScript = matchMaker.GetComponent<GameScript> ();
		GameMatchUI gameMatchUI = uiObject.GetComponent<GameMatchUI> ();
		if (gameScript == null || gameMatchUI == null || gameMatchUI.scoreLabels == null) {
			return;
		}

		for (int i = 0; i < gameScript.playersInfo.Count && i < gameMatchUI.scoreLabels.Length; i++) {
			PlayerInfo playerInfo = gameScript.playersInfo [i] as PlayerInfo;
			if (playerInfo == null || gameMatchUI.scoreLabels [i] == null) {
				continue;
			}
			gameMatchUI.scoreLabels [i].text = GetScoreSheet (i + 1, playerInfo.score);
		}
	}

	/// <summary>
	/// Two lines, one cell per frame: the marks, then the running totals (blank until fixed).
	/// "1P |X  |7/ |9- |..."
	/// "   |20 |39 |48 |..."
	/// </summary>
	public static string GetScoreSheet (int playerNumber, Score score)
	{
		string marks = playerNumber + "P |";
		string totals = "   |";
		for (int i = 0; i < score.lastFrameNumber; i++) {
			FrameScore frame = score.framesScore [i];
			marks += GetFrameMarks (frame).PadRight (3) + "|";
			totals += (frame.framePoint >= 0 ? frame.framePoint.ToString () : "").PadRight (3) + "|";
		}
		return marks + "\n" + totals;
	}

	/// <summary>
	/// X for a strike, / for a spare, - for none, else the pins; the tenth frame's bonus balls
	/// follow FrameScore's final-frame rules.
	/// </summary>
	private static string GetFrameMarks (FrameScore frame)
	{
		string marks = "";
		int throwCount = Mathf.Min (frame.GetThrowCount (), frame.fall.Length);
		for (int k = 0; k < throwCount; k++) {
			if (frame.IsFinalStrike (k)) {
				marks += "X";
			} else if (frame.IsFinalSpare (k)) {
				marks += "/";
			} else {
				marks += (frame.fall [k] == 0) ? "-" : frame.fall [k].ToString ();
			}
		}
		return marks;
	}

	private void OnButtonClicked (string buttonName)
	{
		if (buttonName == "Menu Button" && menuWindow != null) {
			menuWindow.ShowWindow ();
		}
	}
}
