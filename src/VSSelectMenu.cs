/*
 * Handles the versus-mode menu: it sets whether player one is AI-controlled, resets the P1 select
 * menu, and moves to it.
 */
using UnityEngine;

public class VSSelectMenu : MonoBehaviour
{
	public HomeMenu homeMenu = null;
	public GameObject P1SelectObject = null;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	private void OnButtonClicked(string buttonName)
	{
		if((homeMenu == null) || (buttonName == null) || (P1SelectObject == null))
		{
			return;
		}

		P1SelectMenu p1SelectMenu = P1SelectObject.GetComponent<P1SelectMenu>();
		if(p1SelectMenu == null)
		{
			return;
		}
		
		switch(buttonName)
		{
		case "Back Button":
		{
			homeMenu.GoBack();
			break;
		}
			
		case "vsAI Button":
		{
			// vsAI makes player one human and Watch makes player one AI; both call Reset(2) before
			// opening P1Select, while the Network button does nothing.
			GlobalScript.Instance.matchInfo.playerAI[0] = false;
			p1SelectMenu.Reset(2);
			homeMenu.GoNext(HomeMenu.MenuType.P1Select);
			break;
		}
			
		case "Watch Button":
		{
			GlobalScript.Instance.matchInfo.playerAI[0] = true;
			p1SelectMenu.Reset(2);
			homeMenu.GoNext(HomeMenu.MenuType.P1Select);
			break;
		}

		case "Network Button":
		{
			break;
		}
		}
	}
}
