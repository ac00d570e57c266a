using UnityEngine;

/// <summary>
/// Player screen before the stage select. Player 2, when there is one, is the computer.
/// </summary>
public class P1SelectMenu : MonoBehaviour
{
	public HomeMenu homeMenu = null;

	/// <summary>
	/// playerAI[0] is left alone: VSSelectMenu sets it before calling this.
	/// </summary>
	public void Reset(int playerNumber)
	{
		GlobalScript.Instance.matchInfo.playerNumber = playerNumber;
		GlobalScript.Instance.matchInfo.playerAI[1] = true;
	}

	private void OnButtonClicked(string buttonName)
	{
		if((homeMenu == null) || (buttonName == null))
		{
			return;
		}

		switch(buttonName)
		{
		case "Decide Button":
			homeMenu.GoNext(HomeMenu.MenuType.StageSelect);
			break;

		case "Back Button":
			homeMenu.GoBack();
			break;
		}
	}
}
