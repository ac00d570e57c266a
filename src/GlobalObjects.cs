using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Lives on the persistent "Global Objects" root that SceneFlow builds: fade, menu music, time,
/// ads, microphone and the one message box.
/// </summary>
public class GlobalObjects : MonoBehaviour
{
	public enum MessageType
	{
		None,
		ConfirmOKMessage,
		ConfirmOKCancelMessage,
	}

	public EffectUI effectUI;
	public AudioSource menuAudio;
	public GameObject messageBox;
	public UILabel messageLabel;
	public GameObject cancelButton;
	/// <summary>
	/// The loudest recent microphone sample above this counts as a blow.
	/// </summary>
	public float puffThreshold = 0.5f;

	public MessageType CurrentMesage { get; private set; }

	GameObject messageTarget;
	bool backKeyCancel;
	int messageFrame;
	bool bannerShown;
	AudioClip microphoneClip;

	void Update()
	{
		// The back key answers Cancel, but not the press that opened the box.
		if(CurrentMesage != MessageType.None && backKeyCancel && Time.frameCount != messageFrame && GlobalScript.IsAndroidBackKey())
		{
			OnButtonClicked("Cancel Button");
		}
	}

	/// <summary>
	/// Shows the text with OK (and Cancel for ConfirmOKCancelMessage). The answer goes to target
	/// as OnButtonClicked("OK Button") or OnButtonClicked("Cancel Button").
	/// </summary>
	public void ShowMessageBox(MessageType messageType, string text, bool backKeyCancel, GameObject target)
	{
		CurrentMesage = messageType;
		messageTarget = target;
		this.backKeyCancel = backKeyCancel;
		messageFrame = Time.frameCount;

		messageLabel.text = text;
		cancelButton.SetActive(messageType == MessageType.ConfirmOKCancelMessage);
		messageBox.SetActive(true);
	}

	public void CloseMessageBox()
	{
		CurrentMesage = MessageType.None;
		messageTarget = null;
		messageBox.SetActive(false);
	}

	void OnButtonClicked(string buttonName)
	{
		if(CurrentMesage == MessageType.None)
		{
			return;
		}
		if(buttonName != "OK Button" && buttonName != "Cancel Button")
		{
			return;
		}

		// Closed first, so the target may open another box.
		GameObject target = messageTarget;
		CloseMessageBox();
		if(target != null)
		{
			target.SendMessage("OnButtonClicked", buttonName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public EffectUI GetEffectUI()
	{
		return effectUI;
	}

	public void StartFade(bool openRequest, float waitTime)
	{
		effectUI.StartFade(openRequest, waitTime);
	}

	public bool IsFadeFinish()
	{
		return effectUI.finishFlag;
	}

	public void SetNowLoading(bool flag)
	{
		effectUI.SetNowLoading(flag);
	}

	public void StopTime()
	{
		Time.timeScale = 0f;
	}

	public void ResumeTime()
	{
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Called every frame by the title; shows the ad once it is ready.
	/// </summary>
	public void ShowAdBanner()
	{
		if(!bannerShown && Advertisement.IsReady())
		{
			Advertisement.Show();
			bannerShown = true;
		}
	}

	public void ShowAdInterstitial()
	{
		if(Advertisement.IsReady())
		{
			Advertisement.Show();
		}
	}

	/// <summary>
	/// True while the microphone hears a blow; false with no microphone.
	/// </summary>
	public bool GetPuffMicrophone()
	{
		if(Microphone.devices.Length == 0)
		{
			return false;
		}
		if(microphoneClip == null)
		{
			microphoneClip = Microphone.Start(null, true, 1, 44100);
		}

		float[] samples = new float[256];
		int position = Microphone.GetPosition(null) - samples.Length;
		if(microphoneClip == null || position < 0 || !microphoneClip.GetData(samples, position))
		{
			return false;
		}

		float loudest = 0f;
		foreach(float sample in samples)
		{
			loudest = Mathf.Max(loudest, Mathf.Abs(sample));
		}
		return loudest > puffThreshold;
	}
}
