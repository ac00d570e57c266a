using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Home scene root. The bottom tabs pick a screen; screens inside a tab go forward with GoNext and
/// come back with GoBack.
/// </summary>
public class HomeMenu : MonoBehaviour
{
	public enum TopMenuType
	{
		P1Select,
		VSSelect,
		Mission,
		Charactor,
		Shop,
		Other,
	}

	public enum MenuType
	{
		P1Select,
		VSSelect,
		StageSelect,
		Shop,
	}

	public BottomMenu bottomMenu = null;
	public GameObject p1SelectObject = null;
	public GameObject vsSelectObject = null;
	public GameObject stageSelectObject = null;
	public GameObject shopObject = null;

	// Set by StageSelectMenu while the match loads: no more clicks are taken.
	public bool gotoFlag = false;

	private GameObject currentObject = null;
	// Screens left by GoNext, the last one on top.
	private List<GameObject> backObjects = new List<GameObject>();

	void Start ()
	{
		GlobalScript.Instance.sceneFlow.CheckGlobalScript();

		SetScreensActive(false);
		SelectTab((TopMenuType)GlobalScript.Instance.SelectionHomeIndex);

		// The home screen plays the menu music, muted with music off.
		GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
		if(globalObjects && globalObjects.menuAudio)
		{
			globalObjects.menuAudio.mute = !GlobalScript.Instance.IsMusic;
			if(!globalObjects.menuAudio.isPlaying)
			{
				globalObjects.menuAudio.Play();
			}
		}
	}

	public void GoNext(MenuType menuType)
	{
		GameObject nextObject = GetMenuObject(menuType);
		if(nextObject == null)
		{
			return;
		}

		if(currentObject != null)
		{
			currentObject.SetActive(false);
			backObjects.Add(currentObject);
		}
		Show(nextObject);
	}

	/// <summary>
	/// With nothing to go back to, a tab's own screen goes back to the first tab.
	/// </summary>
	public void GoBack()
	{
		if(backObjects.Count == 0)
		{
			SelectTab(TopMenuType.P1Select);
			return;
		}

		GameObject backObject = backObjects[backObjects.Count - 1];
		backObjects.RemoveAt(backObjects.Count - 1);

		if(currentObject != null)
		{
			currentObject.SetActive(false);
		}
		Show(backObject);
	}

	private GameObject GetMenuObject(MenuType menuType)
	{
		switch(menuType)
		{
		case MenuType.P1Select:
			return p1SelectObject;
		case MenuType.VSSelect:
			return vsSelectObject;
		case MenuType.StageSelect:
			return stageSelectObject;
		case MenuType.Shop:
			return shopObject;
		}
		return null;
	}

	/// <summary>
	/// Highlights the tab, saves, and shows the tab's screen alone. Tabs with no screen only
	/// highlight.
	/// </summary>
	private void SelectTab(TopMenuType topMenuType)
	{
		if(bottomMenu != null)
		{
			bottomMenu.ChangeActive(topMenuType);
		}
		GlobalScript.Instance.Save();

		GameObject tabObject = null;
		switch(topMenuType)
		{
		case TopMenuType.P1Select:
		{
			tabObject = p1SelectObject;
			GlobalScript.Instance.matchInfo.Reset(true);
			if(p1SelectObject != null)
			{
				p1SelectObject.GetComponent<P1SelectMenu>().Reset(1);
			}
			break;
		}

		case TopMenuType.VSSelect:
		{
			tabObject = vsSelectObject;
			break;
		}

		case TopMenuType.Shop:
		{
			tabObject = shopObject;
			if(shopObject != null)
			{
				// Safe before ShopMenu.Start too: Start does the full setup afterwards.
				shopObject.GetComponent<ShopMenu>().Reset();
			}
			break;
		}

		default:
			return;
		}

		SetScreensActive(false);
		backObjects.Clear();
		Show(tabObject);
	}

	/// <summary>
	/// SetSEVolume reaches only shown buttons, so the sound setting is applied after the screen shows.
	/// </summary>
	private void Show(GameObject screenObject)
	{
		currentObject = screenObject;
		if(currentObject != null)
		{
			currentObject.SetActive(true);
		}
		ButtonSuport.SetSEVolume(GlobalScript.Instance.IsSound ? 1 : 0);
	}

	private void SetScreensActive(bool flag)
	{
		GameObject[] screens = { p1SelectObject, vsSelectObject, stageSelectObject, shopObject };
		foreach(GameObject screen in screens)
		{
			if(screen != null)
			{
				screen.SetActive(flag);
			}
		}
	}

	private void OnButtonClicked(string buttonName)
	{
		if(gotoFlag || buttonName == null)
		{
			return;
		}

		// Other names bubble up from the screens and are theirs.
		switch(buttonName)
		{
		case "P1 Button":
			SelectTab(TopMenuType.P1Select);
			break;
		case "VS Button":
			SelectTab(TopMenuType.VSSelect);
			break;
		case "Mission Button":
			SelectTab(TopMenuType.Mission);
			break;
		case "Charactor Button":
			SelectTab(TopMenuType.Charactor);
			break;
		case "Shop Button":
			SelectTab(TopMenuType.Shop);
			break;
		case "Other Button":
			SelectTab(TopMenuType.Other);
			break;
		}
	}
}
