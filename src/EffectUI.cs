/*
 * Drives a full-screen fade sprite whose alpha moves at 2.5 per second after an optional hold,
 * falling toward 0 to open or rising toward 1 to close, and sets beginFlag and finishFlag for
 * callers to poll. StartFade arms a fade, ClearFade jumps straight to open, and an enabled loading
 * label holds back finishFlag.
 */
using UnityEngine;

public class EffectUI : MonoBehaviour {

	public UISprite		fadeSprite;
	public UILabel		nowloadingLabel;

	[HideInInspector] public bool	beginFlag;
	[HideInInspector] public bool	finishFlag;

	bool	closeFlag;
	float	alphaValue;
	float	stayTime;
	float	nowloadWait;

	void Start () {
		alphaValue = 1f;
	}
	
	void Update () {
		if ( fadeSprite == null ) return;

		// stayTime delays the fade; after StartFade(true, 0.5f), alpha holds for half a second,
		// then falls from 1 to 0 in 0.4 seconds.
		if ( stayTime > 0f ) {
			stayTime -= Time.deltaTime;
		} else {
			if ( !closeFlag ) {
				alphaValue -= Time.deltaTime * 2.5f;
				if ( alphaValue <= 0f ) {
					beginFlag = true;
					fadeSprite.gameObject.SetActive( false );
					if ( !nowloadingLabel || !nowloadingLabel.enabled ) {
						finishFlag = true;
					}
				}
			} else {
				alphaValue += Time.deltaTime * 2.5f;
				if ( alphaValue >= 1f ) {
					if ( !nowloadingLabel || !nowloadingLabel.enabled ) {
						finishFlag = true;
					}
				}
			}
		}

		alphaValue = Mathf.Clamp01( alphaValue );
		fadeSprite.color = new Color( 1f, 1f, 1f, alphaValue );

		if ( nowloadingLabel && nowloadingLabel.enabled ) {
			if ( beginFlag ) {
				nowloadingLabel.enabled = false;
			}

			// Once fully closed, finishFlag waits until nowloadWait, set to 0.1 by SetNowLoading,
			// drops below zero.
			if ( alphaValue >= 1f ) {
				nowloadingLabel.color = Color.white;
				if ( nowloadWait < 0f ) {
					finishFlag = true;
				}
				nowloadWait -= Time.deltaTime;
			} else {
				nowloadingLabel.color = new Color( 1f, 1f, 1f, 0f );
			}
		}
	}

	public void ForceBlack()
	{
		alphaValue = 1f;
		fadeSprite.color = new Color( 1f, 1f, 1f, alphaValue );
	}

	public void StartFade( bool openRequest, float waitTime ) {
		beginFlag = false;
		finishFlag = false;
		closeFlag = !openRequest;
		stayTime = waitTime;
		fadeSprite.gameObject.SetActive( true );
	}

	public void ClearFade() {
		beginFlag = false;
		finishFlag = true;
		closeFlag = false;
		stayTime = 0f;
		if ( nowloadingLabel ) nowloadingLabel.enabled = false;
		alphaValue = 0f;
		fadeSprite.color = new Color( 1f, 1f, 1f, alphaValue );
		fadeSprite.gameObject.SetActive( false );
	}

	public void SetNowLoading( bool flag ) {
		if ( !nowloadingLabel ) return;
		nowloadWait = 0.1f;
		nowloadingLabel.enabled = flag;
	}

	public bool IsFadeOpened() {
		return ( alphaValue <= 0f );
	}

}
