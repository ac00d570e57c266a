/*
 * Runs a horizontal stage carousel. Update works out the centred page from the panel's clip range,
 * shows or hides the arrow buttons, and switches to the match scene once the fade started by
 * Decide has finished. Left and Right compute a wrapped stage index and spring the panel to that
 * page, while gotoMatchFlag blocks all further button input after Decide.
 */
using UnityEngine;

public class StageSelectMenu : MonoBehaviour
{
	public HomeMenu homeMenu = null;
	public UIPanel mainPanel = null;
	public UIScrollBar scrollBar = null;
	public GameObject leftButtonObject = null;
	public GameObject rightButtonObject = null;

	private EffectUI effectUI = null;
	private bool gotoMatchFlag = false; 
	private int localStageMax = 0;

	void Start ()
	{
		GlobalScript.Instance.sceneFlow.CheckGlobalScript(false, false, false);

		// エフェクトのフェードオブジェクトを受け取る。
		GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
		if(globalObjects)
		{
			effectUI = globalObjects.GetEffectUI();
		}
		
		localStageMax = ConstantValues.StageNumber;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Repeats every frame after Decide until the fade reports finished; it then stops the menu
		// audio and switches the scene state to GameMatch.
		if(gotoMatchFlag && effectUI && effectUI.finishFlag)
		{
			GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
			if(globalObjects && globalObjects.menuAudio.isPlaying)
			{
				globalObjects.menuAudio.Stop();
			}
			GlobalScript.Instance.sceneFlow.GoTo(SceneFlow.State.GameMatch);
		}
		
		// Centre of the view divided by the page width; for example, clip x 960 and width 640 give
		// (960 + 320) / 640 = 2.
		int nowIndex = (int)(mainPanel.clipRange.x + mainPanel.clipRange.z / 2) / (int)(mainPanel.clipRange.z);
		// The first page shows only the left arrow and the last page shows only the right one,
		// because the Left button moves to the next stage index.
		if(nowIndex <= 0)
		{
			leftButtonObject.SetActive(true);
			rightButtonObject.SetActive(false);
		}
		else
			if(nowIndex >= (localStageMax - 1))
		{
			leftButtonObject.SetActive(false);
			rightButtonObject.SetActive(true);
		}
		else
		{
			leftButtonObject.SetActive(true);
			rightButtonObject.SetActive(true);
		}
	}

	private void OnButtonClicked(string buttonName)
	{
		if((homeMenu == null) || (buttonName == null))
		{
			return;
		}

		if(gotoMatchFlag == true)
		{
			return;
		}
		
		switch(buttonName)
		{
		case "Back Button":
		{
			homeMenu.GoBack();
		}
			break;
			
		case "Decide Button":
		{
			// 参照位置からステージの番号を算出
			if(mainPanel)
			{	
				GlobalScript.Instance.matchInfo.stageIndex = (int)(mainPanel.clipRange.x + mainPanel.clipRange.z / 2) / (int)(mainPanel.clipRange.z);
				// Clamping keeps an over-scrolled panel within the valid stages 0 to localStageMax
				// - 1.
				GlobalScript.Instance.matchInfo.stageIndex = Mathf.Clamp(GlobalScript.Instance.matchInfo.stageIndex, 0, localStageMax-1);
			}

			gotoMatchFlag = true;
			homeMenu.gotoFlag = true;
			
			// ゲーム画面へ移行
			if(effectUI)
			{
				// Update waits for this fade's finishFlag before it changes the scene.
				effectUI.StartFade(false, 0);
				effectUI.SetNowLoading(true);
			}
		}
			break;
			
		case "Left Button":
		{
			// 参照位置からステージの番号を算出
			if(mainPanel)
			{	
				GlobalScript.Instance.matchInfo.stageIndex = (int)(mainPanel.clipRange.x + mainPanel.clipRange.z / 2) / (int)(mainPanel.clipRange.z);
				// Moves forward and wraps past the last stage to 0; for example, with 5 stages
				// index 4 becomes 5 and then 0.
				++GlobalScript.Instance.matchInfo.stageIndex;
				if(GlobalScript.Instance.matchInfo.stageIndex >= localStageMax)
				{
					GlobalScript.Instance.matchInfo.stageIndex = 0;
				}
				GlobalScript.Instance.matchInfo.stageIndex = GlobalScript.Instance.matchInfo.stageIndex % localStageMax;
				GlobalScript.Instance.matchInfo.stageIndex = Mathf.Clamp(GlobalScript.Instance.matchInfo.stageIndex, 0, localStageMax-1);
				
				// 次の位置にマップを移動
				SpringPanel panelObject = mainPanel.GetComponent<SpringPanel>();
				if(panelObject)
				{
					Vector3 nextPosition = mainPanel.transform.localPosition;
					// The target x is minus the index times the page width, so stage 2 with width
					// 640 springs the panel to -1280.
					nextPosition.x = -GlobalScript.Instance.matchInfo.stageIndex * mainPanel.clipRange.z;
					panelObject.target = nextPosition;
					panelObject.enabled = true;
				}
			}
		}
			break;
			
		case "Right Button":
		{
			// 参照位置からステージの番号を算出
			if(mainPanel)
			{	
				GlobalScript.Instance.matchInfo.stageIndex = (int)(mainPanel.clipRange.x + mainPanel.clipRange.z / 2) / (int)(mainPanel.clipRange.z);
				// Moves back and wraps below zero to the last stage.
				--GlobalScript.Instance.matchInfo.stageIndex;
				if(GlobalScript.Instance.matchInfo.stageIndex < 0)
				{
					GlobalScript.Instance.matchInfo.stageIndex = localStageMax-1;
				}
				GlobalScript.Instance.matchInfo.stageIndex = Mathf.Clamp(GlobalScript.Instance.matchInfo.stageIndex, 0, localStageMax-1);
				
				// 次の位置にマップを移動
				SpringPanel panelObject = mainPanel.GetComponent<SpringPanel>();
				if(panelObject)
				{
					Vector3 nextPosition = mainPanel.transform.localPosition;
					nextPosition.x = -GlobalScript.Instance.matchInfo.stageIndex * mainPanel.clipRange.z;
					panelObject.target = nextPosition;
					panelObject.enabled = true;
				}
			}
		}
			break;
		}
	}
}
