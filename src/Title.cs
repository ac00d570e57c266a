/*
 * Runs the title screen: plays or mutes music per the music setting, waits for a single touch
 * outside the ad area, then fades out, waits two seconds, and moves to the home menu. Start sets
 * up audio and state, Update drives the per-frame flow, and OnButtonClicked handles the Start, OK
 * and Cancel button names. Whenever a message box is open, Update hides the UI and pauses all
 * other title logic.
 */
using UnityEngine;

public class Title : MonoBehaviour {
	
	public UILabel touchLabel;

	private UIRoot uiRoot;

	/// <summary>
	/// Countdown in seconds after Start is pressed; it only runs while startFlag is true.
	/// </summary>
	private float startWait;
	private bool startFlag;
	private bool confirmWindow;
	/// <summary>
	/// Zero means idle; any positive value counts frames up to the quit.
	/// </summary>
	private int quitFlag;	

	// Use this for initialization
	void Start ()
	{
		GlobalScript.Instance.sceneFlow.CheckGlobalScript();
		
		if (GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().mute = !GlobalScript.Instance.IsMusic;
			if (GlobalScript.Instance.IsMusic)
			{
				GetComponent<AudioSource>().Play();
			}
		}
		
		GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
		if (globalObjects && globalObjects.menuAudio)
		{
			globalObjects.menuAudio.mute = !GlobalScript.Instance.IsMusic;
			// With music on, a still-playing menu track is stopped so that only this scene's audio
			// source is heard.
			if (GlobalScript.Instance.IsMusic && globalObjects.menuAudio.isPlaying)
			{
				globalObjects.menuAudio.Stop();
			}
		}
		
		uiRoot = gameObject.GetComponentInChildren<UIRoot>();
		
		startWait = 2.0f;
		startFlag = false;
		confirmWindow = false;
		
		GameObject obj ;
		obj = GameObject.Find("AdArea");
		
		if(obj)
		{
			obj.SetActive(false);
		}
	}
	
	void Update()
	{	
		// Once OK sets quitFlag to 1, it rises by one each frame and the app quits on the tenth,
		// about nine frames later.
		if (quitFlag >= 10)
		{
			Application.Quit();
		}
		else if (quitFlag > 0)
		{
			++quitFlag;
		}
		else
		{
			GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
			if (globalObjects != null)
			{
				globalObjects.ShowAdBanner();
			}
			
			if (globalObjects != null)
			{
				// The Android back key opens the quit prompt only when no other message is showing
				// and the start sequence has not begun.
				if (globalObjects.CurrentMesage == GlobalObjects.MessageType.None && !startFlag && GlobalScript.IsAndroidBackKey())
				{
					globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKCancelMessage,"ゲームを終了しますか？", true, gameObject);
				}
				
				if (globalObjects.CurrentMesage == GlobalObjects.MessageType.None)
				{
					if (!uiRoot.gameObject.activeInHierarchy)	uiRoot.gameObject.SetActive(true);
				}
				else 
				{
					// Returning here freezes the start countdown and ignores touches until the
					// message closes.
					if (uiRoot.gameObject.activeInHierarchy)	uiRoot.gameObject.SetActive(false);
					return;
				}
				
			}
			
			if (startFlag)
			{
				startWait -= Time.deltaTime;
				if (startWait <= 0)
				{
					if (globalObjects)
					{
						if (globalObjects.IsFadeFinish())
						{
							globalObjects.SetNowLoading(true);
							// The scene change goes ahead when the package passes Unity's genuine
							// check or the check can't run on this platform; otherwise a native
							// message is shown, and only once.
							if (Application.genuine || !Application.genuineCheckAvailable)
							{
								GlobalScript.Instance.sceneFlow.GoTo(SceneFlow.State.HomeMenu);
							}
							else if (!confirmWindow)
							{
								MobileNativeMessage message = new MobileNativeMessage("Package error","Application is altered.\nOpen the store.");
								message.OnComplete += OnMessageClose;
								
								confirmWindow = true;
							}
						}
					}
					else
					{
						if (Application.genuine || !Application.genuineCheckAvailable)
						{
							GlobalScript.Instance.sceneFlow.GoTo(SceneFlow.State.HomeMenu);
						}
						else if (!confirmWindow)
						{
							MobileNativeMessage message = new MobileNativeMessage("Package error","Application is altered.\nOpen the store.");
							message.OnComplete += OnMessageClose;
							confirmWindow = true;
						}
					}
				}
				
				if (touchLabel)
				{
					// The label grows by 100 units per second and loses 0.5 alpha per second, so
					// its alpha falls from 1 to 0 in the same two seconds as startWait.
					touchLabel.transform.localScale += new Vector3(100.0f * Time.deltaTime, 100.0f * Time.deltaTime, 0.0f);
					touchLabel.color = new Color(touchLabel.color.r,touchLabel.color.g,touchLabel.color.b,
					                             touchLabel.color.a - Time.deltaTime * 0.5f);
				}
				
			}
			else
			{
				if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
				{
					GameObject camera = GameObject.Find("UI Root (2D)/Camera");
					// The touch counts only if it lands outside the ad area as seen by the 2D UI
					// camera.
					if (camera && !GlobalScript.IsTouchAdArea(camera.GetComponent<Camera>(), Input.touches[0].position))
					{
						OnButtonClicked("Start Button");
					}
				}
			}
		}
	}
	
	void OnMessageClose()
	{
		// Closing the package error message opens a store search.
		Application.OpenURL("market://search?q=pub:NORDENIX+Co.,Ltd.");
	}
	
	void OnButtonClicked(string buttonName)
	{
		// Ignores repeat presses once the start sequence is running.
		if (startFlag)	return;
		else if (buttonName == null)	return;
		
		string appPart = "haurout";
		string appPartSource = appPart;
		appPart = appPart.Replace('h', 'b');
		appPart = appPart.Replace('a', 'o');
		appPart = appPart.Replace("out", "in");
		string companyPart = "usaistzrbun";
		string companyPartSource = companyPart;
		companyPart = companyPart.Replace('z', 'a');
		companyPart = companyPart.Replace('b', 'g');
		companyPart = companyPart.Replace("usai", "jp.");
		
		GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
		
		switch(buttonName)
		{
		case "Cancel Button":
			break;	
		case "OK Button":
			
			if (Application.platform == RuntimePlatform.Android)
			{
				Camera.main.cullingMask = 0;
				quitFlag = 1;
			}
			break;
			
		case "Start Button":
			
			// Start does nothing unless each replacement chain changed its string.
			if (appPartSource == appPart || companyPartSource == companyPart)
				break;
			
			// Start also does nothing unless persistentDataPath contains the two built parts,
			// joined by a dot, as one path segment.
			if (Application.persistentDataPath.IndexOf("/" + companyPart + "." + appPart + "/") < 0)
				break;
			
			if (globalObjects)
			{
				globalObjects.StartFade(false, 1.6f);
			}
			
			if (touchLabel)
			{
				if (touchLabel.GetComponent<AudioSource>() && GlobalScript.Instance.IsSound)
				{
					touchLabel.GetComponent<AudioSource>().Play();
				}
				
				TweenColor tweenColor = touchLabel.GetComponent<TweenColor>();
				if (tweenColor)
				{
					tweenColor.enabled = false;
				}
				// Stopping the tween and setting white gives the fade in Update a fixed starting
				// alpha of 1.
				touchLabel.color = Color.white;
			}
			
			startFlag = true;
			break;
		}	
	}
}
