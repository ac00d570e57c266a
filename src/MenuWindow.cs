/*
 * An in-match pause menu that hides itself at start and reopens through ShowWindow, which shows
 * the selection panel, hides the gauge UI, stops time and works out an ad reward ticket count from
 * the current player's frame. Update keeps the three checkboxes in line with the stored settings
 * and maps the Android back key to the Exit or No button. OnButtonClicked switches between the
 * select, confirm and setting panels, resumes play, or leaves for the home menu. For a rewarded
 * ad, HandleShowResult credits the tickets and sets adFlag, so that the next OK click leaves the
 * match. OnActivate writes checkbox changes back to GlobalScript and saves them.
 */
using UnityEngine; 
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MenuWindow : MonoBehaviour 
{
    public GameObject selectObject;
    public GameObject confirmObject;
    public GameObject settingObject;
    public GameObject gaugeUIObject;
    public UICheckbox soundCheckbox;
    public UICheckbox musicCheckbox;
    public UICheckbox replayCheckbox;
    public UILabel confirmMessageLabel;
    public GameObject adButtonObject;
    public UILabel adMessageLabel;

    /// <summary>
    /// Stays true until the first Update that runs with no menu navigation pending, and OnActivate
    /// ignores every checkbox event while it is true.
    /// </summary>
    private bool initFlag = true;
    /// <summary>
    /// Records whether the gauge UI was visible when the menu opened, so the Back button restores
    /// it only in that case.
    /// </summary>
    private bool gaugeFlag = false;

    private GameScript gameScript = null;
    /// <summary>
    /// Tickets granted after a finished rewarded ad. ShowWindow recomputes it, and it is reset to
    /// zero once credited.
    /// </summary>
    private int adRewardTicket = 0;
    private bool adFlag = false; // for closed ad message inputted.
    
    void Start()
    {
        // The window stays hidden until ShowWindow activates it.
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        // Once a navigation to a menu has been requested, the window stops reacting, so it cannot
        // be used again during the fade.
        if(GlobalScript.Instance.matchInfo.gotoMenu != MatchInfo.GotoMenu.Nothing)
        {
            return;
        }

        if(initFlag)
        {
            initFlag = false;
        }
        // Sound effect volume is reapplied every frame from the stored flag, as either 1 or 0.
        ButtonSuport.SetSEVolume(GlobalScript.Instance.IsSound ? 1 : 0);

        if(GlobalScript.IsAndroidBackKey())
        {
            // The back key opens the exit confirmation from the select panel and acts as No while
            // the confirmation is showing.
            if(!confirmObject.activeSelf)
            {
                OnButtonClicked("Exit Button");
            }
            else
            {
                OnButtonClicked("No Button");
            }
        }

        // Each checkbox is written only when it differs from the stored setting, so unchanged
        // values are left alone.
        if(replayCheckbox != null && replayCheckbox.isChecked != GlobalScript.Instance.IsReplay)
        {
            replayCheckbox.isChecked = GlobalScript.Instance.IsReplay;
        }
        if(soundCheckbox != null && soundCheckbox.isChecked != GlobalScript.Instance.IsSound)
        {
            soundCheckbox.isChecked = GlobalScript.Instance.IsSound;
        }

        if(musicCheckbox != null && musicCheckbox.isChecked != GlobalScript.Instance.IsMusic)
        {
            musicCheckbox.isChecked = GlobalScript.Instance.IsMusic;
        }
    }

    public void ShowWindow()
    {
        this.gameObject.SetActive(true);

        if(gaugeUIObject)
        {
            // Remember the gauge visibility before hiding it, so Back can restore it.
            gaugeFlag = gaugeUIObject.activeSelf;
            if(gaugeFlag)
            {
                gaugeUIObject.SetActive(false);
            }
        }

        if(selectObject)
        {
            selectObject.SetActive(true);
        }

        if(confirmObject)
        {
            confirmObject.SetActive(false);
        }

        if(settingObject)
        {
            settingObject.SetActive(false);
        }

        // Get GlobalObjects and Stop Time.
        GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
        if(globalObjects)
        {
            // Time stays stopped until Back, Yes, or OK after a finished ad resumes it.
            globalObjects.StopTime();
        }

        // If no "MatchMaker" object is found, gameScript keeps whatever an earlier call assigned.
        GameObject matchMaker = GameObject.Find("MatchMaker");
        if(matchMaker != null)
        {
            this.gameScript = matchMaker.GetComponent<GameScript>();
        }
        this.adRewardTicket = 0;
        int framenumber = 0;
        if(this.gameScript != null)
        {
            var playerInfo = this.gameScript.playersInfo[this.gameScript.currentPlayerIndex] as PlayerInfo;
            if(playerInfo != null)
            {
                // The frame is capped at lastFrameNumber - 1.
                framenumber = Mathf.Min(playerInfo.score.currentFrame, playerInfo.score.lastFrameNumber - 1);
                MissionInfo missionInfo = GlobalScript.Instance.matchInfo.missionInfo;
                if(missionInfo==null)
                {
                    // Integer division gives one ticket per started group of three frames: frame 0
                    // gives 0, 1 to 3 give 1, 4 gives 2, and 9 gives 3.
                    this.adRewardTicket = (framenumber + 2) / 3;
                }
                else
                {
                    // Missions give no ad reward, so the ad button stays hidden on the exit
                    // confirmation.
                    this.adRewardTicket = 0;
                }
            }
        }
    }

    private void OnButtonClicked(string buttonName)
    {
        // Nothing happens unless all three panels and a button name are present.
        if(selectObject == null || confirmObject == null || buttonName == null || settingObject == null)
        {
            return;
        }
        if(GlobalScript.Instance.matchInfo.gotoMenu != MatchInfo.GotoMenu.Nothing)
        {
            return;
        }

        // Get GlobalObjects.
        GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();

        // get transfer objects.
        GameObject transferObject = GameObject.Find(ConstantValues.TransferObjectTreeName);

        // Button names that match no case are ignored.
        switch(buttonName)
        {
            case "Back Button":
                this.gameObject.SetActive(false);
                if(gaugeFlag && gaugeUIObject)
                {
                    gaugeUIObject.SetActive(true);
                }
                if(globalObjects)
                {
                    globalObjects.ResumeTime();
                }
                break;
            case "Exit Button":
                // Swaps the select panel for the confirmation, and picks the exit text by whether
                // a mission is being played.
                selectObject.SetActive(false);
                confirmObject.SetActive(true);
                if(confirmMessageLabel)
                {
                    var missionInfo = GlobalScript.Instance.matchInfo.missionInfo;
                    if(missionInfo == null)
                    {
                        confirmMessageLabel.text = ConstantValues.MessageBox.ExitMatch;
                    }
                    else
                    {
                        confirmMessageLabel.text = ConstantValues.MessageBox.ExitMission;
                    }
                }
                if(adMessageLabel)
                {
                    this.adMessageLabel.text = string.Format(ConstantValues.MessageBox.ExitAdReward, adRewardTicket);
                }
                // The ad button appears only when there is at least one ticket to earn.
                if(this.adRewardTicket <= 0)
                {
                    this.adButtonObject.SetActive(false);
                }
                else
                {
                    this.adButtonObject.SetActive(true);
                }

                break;
            case "No Button":
                selectObject.SetActive(true);
                confirmObject.SetActive(false);
                break;

            case "Yes Button":
            {
                    // Leaving needs the global objects; without them the click does nothing. Time
                    // resumes, the transfer tree is destroyed, and a fade and loading indicator
                    // start. Setting gotoMenu then blocks further input in Update and here, before
                    // the interstitial ad is shown.
                    if(globalObjects != null)
                    {
                        globalObjects.ResumeTime();
                        if(transferObject != null)
                        {
                            Destroy(transferObject);
                        }

                        if(SceneFlow.GetGlobalObjects() != null)
                        {
                            SceneFlow.GetGlobalObjects().StartFade(false, 0);
                            SceneFlow.GetGlobalObjects().SetNowLoading(true);
                        }

                        GlobalScript.Instance.matchInfo.gotoMenu = MatchInfo.GotoMenu.HomeMenu;
                        
                        globalObjects.ShowAdInterstitial();
                    }
                }
                break;
            case "Ad Button":
                {
                    // If the rewarded placement isn't ready, a message box reports it and the menu
                    // stays open. Otherwise the ad is shown and its outcome arrives in
                    // HandleShowResult.
                    if(!Advertisement.IsReady(ConstantValues.AdInfo.UnityAdRewardId))
                    {
                        globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKMessage, ConstantValues.MessageBox.AdNotReady, false, this.gameObject);
                        return;
                    }
                    var options = new ShowOptions{ resultCallback = HandleShowResult };
                    Advertisement.Show(ConstantValues.AdInfo.UnityAdRewardId, options);
                }                

                break;
            // Cancel takes no action here.
            case "Cancel Button":
                break;
            case "OK Button":
                // OK leaves the match only after a finished rewarded ad. The flag is cleared first
                // so that a second OK does nothing.
                if(!this.adFlag)
                {
                    break;
                }
                this.adFlag = false;
                if(globalObjects != null)
                {
                    // Follows the same leave sequence as the Yes button.
                    globalObjects.ResumeTime();
                    if(transferObject != null)
                    {
                        Destroy(transferObject);
                    }

                    if(SceneFlow.GetGlobalObjects() != null)
                    {
                        SceneFlow.GetGlobalObjects().StartFade(false, 0);
                        SceneFlow.GetGlobalObjects().SetNowLoading(true);
                    }

                    GlobalScript.Instance.matchInfo.gotoMenu = MatchInfo.GotoMenu.HomeMenu;

                    globalObjects.ShowAdInterstitial();
                }
                break;
            case "Setting Button":
                // Swaps the select panel for the settings panel; Setting Back reverses the swap.
                selectObject.SetActive(false);
                settingObject.SetActive(true);
                break;
            case "Setting Back Button":
                selectObject.SetActive(true);
                settingObject.SetActive(false);
                break;
        }
    }

    private void OnActivate(ButtonSuport.Activate activate)
    {
        // Events that arrive before the first Update has run are discarded, so they never
        // overwrite the saved settings.
        if(initFlag)
        {
            return;
        }
        
        if(activate.name == null)
        {
            return;
        }
        // The match music is looked up by the object name "GameMatch", and it is changed only if
        // that object and its AudioSource exist.
        GameObject objectMatch = GameObject.Find("GameMatch");
        switch(activate.name)
        {
            case "Sound Checkbox":
                // Each checkbox change is stored in GlobalScript and saved immediately.
                GlobalScript.Instance.IsSound = activate.isActive;
                ButtonSuport.SetSEVolume(GlobalScript.Instance.IsSound ? 1 : 0);
                GlobalScript.Instance.Save();
                break;
            case "Music Checkbox":
                GlobalScript.Instance.IsMusic = activate.isActive;
                GlobalScript.Instance.Save();
                if(objectMatch && objectMatch.GetComponent<AudioSource>())
                {
                    // Mute follows the music flag, and turning music on also starts playback if it
                    // had stopped.
                    objectMatch.GetComponent<AudioSource>().mute = !GlobalScript.Instance.IsMusic;
                    if(GlobalScript.Instance.IsMusic && !objectMatch.GetComponent<AudioSource>().isPlaying)
                    {
                        objectMatch.GetComponent<AudioSource>().Play();
                    }
                }
                break;
            case "Replay Checkbox":
                GlobalScript.Instance.IsReplay = activate.isActive;
                GlobalScript.Instance.Save();
                break;
        }
    }

    private void HandleShowResult (ShowResult result) 
    {
        // Ad results that match none of the cases leave the message empty, so no box is shown.
        string message = string.Empty;
        switch (result) 
        {
            case ShowResult.Finished:
                message = string.Format(ConstantValues.MessageBox.AdFinished1, this.adRewardTicket);
                // Tickets are credited, then zeroed so that a repeated callback cannot credit them
                // twice, then saved. adFlag lets the next OK click leave the match.
                GlobalScript.Instance.personalInfo.ticket += this.adRewardTicket;
                this.adRewardTicket = 0;
                GlobalScript.Instance.Save();
                this.adFlag = true;
                break;
            case ShowResult.Skipped:
                message = ConstantValues.MessageBox.AdSkipped;
                break;
            case ShowResult.Failed:
                message = ConstantValues.MessageBox.AdFailed;
                break;
        }
        if(string.IsNullOrEmpty(message))
        {
            return;
        }

        GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
        if(globalObjects)
        {
            // The result message is shown only if the global objects are available.
            globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKMessage, message, false, this.gameObject);
        }
    }
}
