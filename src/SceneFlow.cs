using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes and the persistent "Global Objects" tree (fade, menu music, message box).
/// </summary>
public class SceneFlow
{
	/// <summary>
	/// Each state loads the scene of the same name.
	/// </summary>
	public enum State
	{
		Title,
		HomeMenu,
		GameMatch,
		GameResult,
	}

	const string GlobalObjectsName = "Global Objects";

	public void GoTo(State state)
	{
		SceneManager.LoadScene(state.ToString());
	}

	public static GlobalObjects GetGlobalObjects()
	{
		GameObject globalObject = GameObject.Find("/" + GlobalObjectsName);
		if(globalObject == null)
		{
			return null;
		}
		return globalObject.GetComponent<GlobalObjects>();
	}

	/// <summary>
	/// Builds "Global Objects" when missing, then opens the fade, resumes time and closes any
	/// message box, each as asked.
	/// </summary>
	public void CheckGlobalScript(bool fadeIn = true, bool resumeTime = true, bool closeMessage = true)
	{
		GlobalObjects globalObjects = GetGlobalObjects();
		if(globalObjects == null)
		{
			globalObjects = CreateGlobalObjects();
		}

		if(fadeIn)
		{
			globalObjects.StartFade(true, 0);
		}
		if(resumeTime)
		{
			globalObjects.ResumeTime();
		}
		if(closeMessage)
		{
			globalObjects.CloseMessageBox();
		}
	}

	static GlobalObjects CreateGlobalObjects()
	{
		GameObject root = new GameObject(GlobalObjectsName);
		// Tagged so the message box buttons' clicks reach GlobalObjects through ButtonSuport.
		root.tag = "UI Root";
		GlobalObjects globalObjects = root.AddComponent<GlobalObjects>();

		GameObject effectObject = AddChild(root, "EffectUI");
		EffectUI effectUI = effectObject.AddComponent<EffectUI>();
		effectUI.fadeSprite = AddChild(effectObject, "Fade Sprite").AddComponent<UISprite>();
		effectUI.nowloadingLabel = AddChild(effectObject, "NowLoading Label").AddComponent<UILabel>();
		effectUI.nowloadingLabel.text = "Now Loading...";
		effectUI.nowloadingLabel.enabled = false;
		globalObjects.effectUI = effectUI;

		globalObjects.menuAudio = AddChild(root, "Menu Audio").AddComponent<AudioSource>();
		globalObjects.menuAudio.loop = true;

		GameObject messageBox = AddChild(root, "Message Box");
		globalObjects.messageBox = messageBox;
		globalObjects.messageLabel = AddChild(messageBox, "Message Label").AddComponent<UILabel>();
		// A touch reaches a button through its collider.
		GameObject okButton = AddChild(messageBox, "OK Button");
		okButton.AddComponent<ButtonSuport>();
		okButton.AddComponent<BoxCollider>();
		globalObjects.cancelButton = AddChild(messageBox, "Cancel Button");
		globalObjects.cancelButton.AddComponent<ButtonSuport>();
		globalObjects.cancelButton.AddComponent<BoxCollider>();
		messageBox.SetActive(false);

		Object.DontDestroyOnLoad(root);
		return globalObjects;
	}

	static GameObject AddChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}
}
