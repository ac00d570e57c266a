using UnityEngine;

/// <summary>
/// The bowler on the lane: side steps, the throw up to its release, and a reaction after a
/// throw. Clips on the Animation component are named after AnimationState.
/// </summary>
public class PlayerScript : MonoBehaviour
{
	public enum AnimationState
	{
		Standby,
		Step,
		Throw,
		Joy,
		Regret,
	}

	public AudioClip power01SFX;
	public AudioClip power02SFX;
	public int charactorIndex;
	public CharactorInfo charactorInfo;
	public float ballPosX = ConstantValues.Player.playerBallPosX;
	// Seconds from ThrowStart to the ball's release.
	public float releaseTime = 0.8f;

	private const float standbyPosX = 0.0f;
	private bool throwFlag = false;
	private float throwTime = 0.0f;

	void Awake ()
	{
		// A locked character plays with its default data.
		if (GlobalScript.Instance.personalInfo.charactorsInfo [charactorIndex].unlock) {
			charactorInfo = GlobalScript.Instance.personalInfo.charactorsInfo [charactorIndex];
		} else {
			charactorInfo = GlobalScript.Instance.defaultCharactorsInfo [charactorIndex];
		}
	}

	void Update ()
	{
		if (throwFlag) {
			throwTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// A looping clip already playing is left running; fade cross-fades from the current clip.
	/// </summary>
	public void ChangeAnimation (AnimationState state, bool loop, bool fade)
	{
		Animation playerAnimation = GetComponent<Animation> ();
		if (playerAnimation == null) {
			return;
		}
		string clipName = state.ToString ();
		if (loop && playerAnimation.IsPlaying (clipName)) {
			return;
		}
		if (fade) {
			playerAnimation.CrossFade (clipName, ConstantValues.Player.ThrowAnimationFade);
		} else {
			playerAnimation.Play (clipName);
		}
	}

	/// <summary>
	/// Moves sideways by value, kept within the step limit.
	/// </summary>
	public void PositionMove (float value)
	{
		Vector3 position = transform.localPosition;
		position.x = Mathf.Clamp (position.x + value, -ConstantValues.Player.StepLimitValue, ConstantValues.Player.StepLimitValue);
		transform.localPosition = position;
	}

	public void Reset ()
	{
		Vector3 position = transform.localPosition;
		position.x = standbyPosX;
		transform.localPosition = position;
		throwFlag = false;
		throwTime = 0.0f;
		ChangeAnimation (AnimationState.Standby, true, false);
	}

	public void ThrowStart ()
	{
		throwFlag = true;
		throwTime = 0.0f;
		ChangeAnimation (AnimationState.Throw, false, true);
	}

	public bool IsThrowed ()
	{
		return throwFlag && throwTime >= releaseTime;
	}

	/// <summary>
	/// Joy when every pin is down, Regret when the frame ends with pins standing; otherwise no
	/// reaction and false.
	/// </summary>
	public bool ReactionStart (bool frameEnd, int fallCount)
	{
		throwFlag = false;
		if (fallCount >= 10) {
			ChangeAnimation (AnimationState.Joy, false, true);
			return true;
		}
		if (frameEnd) {
			ChangeAnimation (AnimationState.Regret, false, true);
			return true;
		}
		return false;
	}

	public void ReactionEnd ()
	{
		ChangeAnimation (AnimationState.Standby, true, true);
	}
}
