/*
 * Turns touch, mouse and keyboard input into a bowling throw's aim, power and spin, shown on a
 * gauge drawn by its own camera. Each Update first reads input into push, release and slide
 * values. It then sets the ball preview's spin and moves a state machine from Wait through
 * Position, Power and Accuracy to Finish, capturing throwDirection, powerValue and accuracyValue.
 * Two ping-pong factors, tweenPowerFactor and tweenSpinFactor, drive the gauge visuals in
 * TweenAnimation and supply the captured values. Setting prepares each throw, and SetStart or an
 * external state assignment starts it when auto control is used.
 */
using UnityEngine;
using System.Collections;

public class InputThrowScript : MonoBehaviour {
	public AudioClip power01SFX;
	public AudioClip power02SFX;

	/// <summary>
	/// For a manual throw the states run in the order listed, except AutoStart. No shown line moves
	/// into AutoStart, so other code must assign it, and it jumps straight to PreFinish.
	/// </summary>
	public enum State {
		Wait,
		AutoStart,
		Start,
		Position,
		GaugeStart,
		Power,
		Accuracy,
		PreFinish,
		Finish,
	};

	public State state;

	/// <summary>
	/// powerValue and accuracyValue are the captured results, and the gauge getters return them in
	/// PreFinish and Finish. movePosition is cleared every frame and only carries slide input while
	/// in Position.
	/// </summary>
	public float powerValue;
	public float accuracyValue;
	public float movePosition;
	public float throwDirection;

	/// <summary>
	/// Speeds are factor units per second, so a speed of 2 sweeps the 0 to 1 range in half a
	/// second.
	/// </summary>
	public float powerGaugeSpeed;
	public float spinGaugeSpeed;

	private Vector2 touchPosition;
	/// <summary>
	/// touchTime counts down from FastTapTime after a touch begins. A lift while it is still
	/// positive counts as a release, and a registered swipe zeroes it.
	/// </summary>
	private float touchTime;
	private float holdTime;

	private string textureName;

	private bool startTouchFlag;

	private GameObject cameraObject;
	private GameObject panelObject;
	private GameObject spinObject;
	private GameObject maskObject;
	private GameObject ballObject;
	private GameObject gameMatchUIObject;

	private bool gaugeSmallFlag;
	private bool tweenPowerEnable;
	private bool tweenSpinEnable;
	private float tweenPowerFactor;
	private float tweenSpinFactor;
	/// <summary>
	/// tweenFlag is the ping-pong direction and is false while the factor rises. Power and spin
	/// share it, which works because TweenValue moves only one factor per frame and GaugeSpinOn
	/// clears the flag.
	/// </summary>
	private bool tweenFlag;
	private ArrayList curveList;
	private GameObject maskFromObject;
	private GameObject maskToObject;
	private GameObject curveFromObject;
	private GameObject curveToObject;
	private GameObject spinFromObject;
	private GameObject spinToObject;

	private bool useSound = false;
	/// <summary>
	/// goStartFlag lets Wait advance to Start. Setting sets it for manual control, SetStart sets it
	/// later, and only Setting clears it.
	/// </summary>
	private bool goStartFlag = false;

	// Use this for initialization
	void Start () {
		startTouchFlag = false;

		Reset ();

		cameraObject = GameObject.Find ("Gauge UI Root (3D)/Camera");
		panelObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel");
		spinObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/SpinLine");
		maskObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/Mask Texture");
		ballObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/ball");
		gameMatchUIObject = GameObject.Find ("GameMatchUI");
		maskFromObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/Mask From");
		maskToObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/Mask To");
		curveFromObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/Curve From");
		curveToObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/Curve To");
		spinFromObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/Spin From");
		spinToObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/Spin To");

		// Only direct children of the panel named CurveLine are collected, so TweenAnimation can
		// stretch them all together.
		curveList = new ArrayList ();
		if (panelObject) {
			foreach (Transform c in panelObject.transform) {
				if (c.name == "CurveLine") {
					curveList.Add (c.gameObject);
				}
			}
		}

		GaugeOff ();
	}
	
	// Update is called once per frame
	void Update () {
		GlobalObjects globalObjects = SceneFlow.GetGlobalObjects ();
		if (globalObjects != null) {
			// While any global message is shown the whole frame is skipped, so input is ignored
			// and both gauge factors stand still.
			if (globalObjects.CurrentMesage != GlobalObjects.MessageType.None) {
				return;
			}
		}

		// Missing objects are looked up again each frame, and without the panel nothing below can
		// run.
		if (cameraObject == null) {
			cameraObject = GameObject.Find ("Gauge UI Root (3D)/Camera");
		}
		if (panelObject == null) {
			panelObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel");
		}
		if (ballObject == null) {
			ballObject = GameObject.Find ("Gauge UI Root (3D)/Camera/Anchor/Panel/ball");
		}
		if (gameMatchUIObject == null) {
			gameMatchUIObject = GameObject.Find ("GameMatchUI");
		}
		if (panelObject == null) {
			return;
		}

		bool pushFlag = false;
		bool releaseFlag = false;
		movePosition = 0f;
		float slideValue = 0f;

		// touch
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);

			if (touch.phase == TouchPhase.Began) {
				pushFlag = true;
				touchTime = ConstantValues.Input.FastTapTime;
				holdTime = 0f;
				startTouchFlag = true;
			} else if (!startTouchFlag) {
				startTouchFlag = false;
			} else if (touch.phase == TouchPhase.Ended) {
				if (touchTime > 0) {
					releaseFlag = true;
				}
			} else if (touch.phase == TouchPhase.Stationary) {
				holdTime += Time.deltaTime;
			} else if (touch.phase == TouchPhase.Moved) {
				// The drag is measured as a fraction of screen width, and moves below SwipeMove in
				// one frame are ignored. For example, 20 pixels on a 1000 pixel wide screen gives
				// 0.02.
				Vector2 d = touch.position - touchPosition;
				d.x /= Screen.width;
				if (Mathf.Abs (d.x) >= ConstantValues.Input.SwipeMove) {
					slideValue += d.x;
					touchTime = 0f;
				}
				holdTime += Time.deltaTime;
			}
			touchTime -= Time.deltaTime;
			touchPosition = touch.position;

			// Touches on the match UI, or those the camera script reports, are not throw input, so
			// every flag is cleared.
			if (ButtonSuport.IsTouchHit (gameMatchUIObject) || CamerasScript.IsFindTouchHit()) {
				startTouchFlag = false;
				pushFlag = false;
				releaseFlag = false;
			}
		} else {
			startTouchFlag = false;
			// mouse
			if (Input.GetButtonDown("Fire1")) {
				// A click sets push and release in the same frame, so one click both samples and
				// confirms, while a touch releases only on lift.
				pushFlag = true;
				releaseFlag = true;
				if (ButtonSuport.IsTouchHit (gameMatchUIObject) || CamerasScript.IsFindTouchHit()) {
					startTouchFlag = false;
					pushFlag = false;
					releaseFlag = false;
				}
			}
			slideValue = Input.GetAxis("Horizontal") * 0.005f;
		}

		// ボールの回転
		if (ballObject != null) {
			float power = GetGaugePowerValue ();
			float spin = GetGaugeSpinValue () * 4f;

			// After the throw the preview spins at a fixed speed: the vector (0.2, 0, spin) is
			// normalized and scaled to length 10. With accuracyValue 0 this gives (10, 0, 0), and
			// with 0.05 the spin is 0.2, giving about (7.07, 0, 7.07).
			if (state == State.PreFinish || state == State.Finish) {
				power = 0f;
				power = Mathf.Max (power, 0.2f);
				ballObject.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (power, 0f, spin);
				ballObject.GetComponent<Rigidbody> ().angularVelocity = ballObject.GetComponent<Rigidbody> ().angularVelocity.normalized;
				ballObject.GetComponent<Rigidbody> ().angularVelocity *= 10f;
			} else {
				// Before the throw the preview follows the gauge live, with power floored at 0.2
				// so the ball always turns.
				power = Mathf.Max (power, 0.2f);
				ballObject.GetComponent<Rigidbody> ().angularVelocity = new Vector3 (10f * power, 0f, 10f * spin);
			}
		}

		GaugeSizeModify ();
		switch (state) {
		case State.Wait:
			useSound = true;
			GaugeOff ();
			if (goStartFlag) {
				state = State.Start;
			}
			break;
		case State.AutoStart:
			state = State.PreFinish;
			useSound = false;
			
			// AutoStart shows the preset powerValue and accuracyValue by converting them back into
			// tween factors, and sounds stay off for this throw.
			GaugeOverrideFactor();
			GaugeOff ();
			panelObject.transform.rotation = Quaternion.Euler (56f, 0f, -throwDirection * 2f * 15f);
			break;
		case State.Start:
			state = State.Position;
			break;
		case State.Position:
			if (releaseFlag) {
				state = State.GaugeStart;
				if (useSound && GetComponent<AudioSource>() != null) {
					if (GlobalScript.Instance.IsSound) {
						GetComponent<AudioSource> ().PlayOneShot (power01SFX);
					}
				}
			} else {
				movePosition = slideValue;
			}
			break;
		case State.GaugeStart:
			state = State.Power;
			GaugeOn ();
			break;
		case State.Power:
			// The power is sampled on every push or release frame. The gauge pauses on that frame
			// only while the tap window is still open, and otherwise keeps moving.
			if (pushFlag || releaseFlag) {
				powerValue = GetGaugePowerValue ();
				if (touchTime > 0f) {
					tweenPowerEnable = false;
				} else {
					tweenPowerEnable = true;
				}
			} else {
				tweenPowerEnable = true;
			}
			if (releaseFlag) {
				state = State.Accuracy;
				GaugePowerStop ();
				GaugeSpinOn ();
				// The displayed power is pinned to the captured value for the rest of the throw.
				tweenPowerFactor = powerValue;
				if (useSound && GetComponent<AudioSource>() != null) {
					if (GlobalScript.Instance.IsSound) {
						// Inside the sound branch, a power at or above PowerMaxTolerance plays the
						// second clip and is rounded up to a full 1.
						if (powerValue >= ConstantValues.Input.PowerMaxTolerance) {
							GetComponent<AudioSource> ().PlayOneShot (power02SFX);
							powerValue = 1f;
						} else {
							GetComponent<AudioSource> ().PlayOneShot (power01SFX);
						}
					}
				}
			} else {
				// Until release, slide input steers: throwDirection is clamped to ±0.5 and the
				// panel tilts by -throwDirection × 30 degrees, so 0.5 gives -15 degrees.
				throwDirection += slideValue * 2f;
				throwDirection = Mathf.Clamp (throwDirection, -0.5f, 0.5f);
				panelObject.transform.rotation = Quaternion.Euler (56f, 0f, -throwDirection * 2f * 15f);
			}
			break;
		case State.Accuracy:
			if (pushFlag) {
				GaugeSpinStop ();
				accuracyValue = GetGaugeSpinValue ();
				if (useSound && GetComponent<AudioSource>() != null) {
					if (GlobalScript.Instance.IsSound) {
						// Inside the sound branch, a spin within SpinMaxTolerance of zero plays
						// the second clip and is snapped to 0.
						if (Mathf.Abs (accuracyValue) <= ConstantValues.Input.SpinMaxTolerance) {
							GetComponent<AudioSource> ().PlayOneShot (power02SFX);
							accuracyValue = 0f;
						} else {
							GetComponent<AudioSource> ().PlayOneShot (power01SFX);
						}
					}
				}
				state = State.PreFinish;
			}
			break;
		case State.PreFinish:
			state = State.Finish;
			// This only flags the gauge as small, and GaugeSizeModify then shrinks the viewport
			// over the following frames.
			GaugeSmall (false);
			break;
		case State.Finish:
			break;
		}

		TweenValue ();
		TweenAnimation ();

		if (state == State.Finish) {
			return;
		}
	}

	/// <summary>
	/// Stores the ball texture name for SetBall, loads the gauge speeds and resets. With
	/// autoControl the script stays in Wait until SetStart or an external state change, and
	/// otherwise it starts on the next frame.
	/// </summary>
	public void Setting (string srcTextureName, bool autoControl) {
		textureName = srcTextureName;
		powerGaugeSpeed = ConstantValues.Input.InputPowerGaugeSpeed;
		spinGaugeSpeed = ConstantValues.Input.InputSpinGaugeSpeed;

		Reset ();

		if (autoControl) {
			goStartFlag = false;
		} else {
			goStartFlag = true;
		}
	}

	public void Reset () {
		state = State.Wait;
		powerValue = 0f;
		accuracyValue = 0f;
		movePosition = 0f;
		throwDirection = 0f;
		touchTime = 0f;
		holdTime = 0f;
	}

	public void SetStart () {
		goStartFlag = true;
	}

	private void GaugeOff () {
		if (cameraObject != null && cameraObject.GetComponent<Camera> () != null) {
			cameraObject.GetComponent<Camera> ().enabled = false;
		}
	}

	/// <summary>
	/// Shows the gauge full-screen and upright, hides the spin line until the power is fixed, and
	/// puts the chosen texture on a still ball.
	/// </summary>
	private void GaugeOn () {
		if (cameraObject != null && cameraObject.GetComponent<Camera> () != null) {
			cameraObject.GetComponent<Camera> ().enabled = true;
		}
		panelObject.transform.rotation = Quaternion.Euler (56f, 0f, 0f);
		GaugeSpinOff ();
		SetBall ();
		GaugeBig (true);
	}

	private void GaugeSmall (bool forceFlag) {
		gaugeSmallFlag = true;
		if (forceFlag) {
			if (cameraObject != null && cameraObject.GetComponent<Camera> () != null) {
				cameraObject.GetComponent<Camera> ().rect = new Rect (0.7f, 0f, 0.3f, 0.3f);
			}
		}
	}

	private void GaugeBig (bool forceFlag) {
		gaugeSmallFlag = false;
		if (forceFlag) {
			if (cameraObject != null && cameraObject.GetComponent<Camera> () != null) {
				cameraObject.GetComponent<Camera> ().rect = new Rect (0f, 0f, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// The viewport stays square and anchored bottom-right, and its width moves toward 1 or toward
	/// 0.3 × the panel's y scale at (1 - 0.3 × scale) × 2 per second. With scale 1 it grows from
	/// 0.3 to full in 0.5 seconds.
	/// </summary>
	private void GaugeSizeModify () {
		if (cameraObject == null || cameraObject.GetComponent<Camera> () == null) {
			return;
		}

		if (gaugeSmallFlag == false) {
			float size = cameraObject.GetComponent<Camera> ().rect.width;
		
			size += (1f - 0.3f * panelObject.transform.localScale.y) * Time.deltaTime * 2f;
			size = Mathf.Min (size, 1f);

			Rect r = new Rect (1f - size, 0f, size, size);
		
			cameraObject.GetComponent<Camera> ().rect = r;
		} else {
			float size = cameraObject.GetComponent<Camera> ().rect.width;
		
			size -= (1f - 0.3f * panelObject.transform.localScale.y) * Time.deltaTime * 2f;
			size = Mathf.Max (size, 0.3f * panelObject.transform.localScale.y);
		
			Rect r = new Rect (1f - size, 0f, size, size);
		
			cameraObject.GetComponent<Camera> ().rect = r;
		}
	}

	/// <summary>
	/// Deactivates active children named SpinLine, and GaugeSpinOn reactivates the inactive ones.
	/// </summary>
	private void GaugeSpinOff () {
		if (panelObject == null) {
			return;
		}
		for (int i = 0; i < panelObject.transform.childCount; i ++) {
			GameObject childObject = panelObject.transform.GetChild (i).gameObject;
			if (childObject.activeSelf == false) {
				continue;
			}
			if (childObject.name == "SpinLine") {
				childObject.SetActive (false);
			}
		}
	}

	private void GaugeSpinOn () {
		if (panelObject == null) {
			return;
		}
		// The spin factor starts at a random point and rises first.
		tweenSpinEnable = true;
		tweenSpinFactor = Random.value;
		tweenFlag = false;

		for (int i = 0; i < panelObject.transform.childCount; i ++) {
			GameObject childObject = panelObject.transform.GetChild (i).gameObject;
			if (childObject.activeSelf != false) {
				continue;
			}
			if (childObject.name == "SpinLine") {
				childObject.SetActive (true);
			}
		}
	}

	private void GaugeSpinStop () {
		tweenSpinEnable = false;
	}

	/// <summary>
	/// Maps a factor of 0 to 0.25, 0.5 to 0 and 1 to -0.25, and after the throw returns the
	/// captured accuracyValue instead.
	/// </summary>
	private float GetGaugeSpinValue() {
		if (state == State.PreFinish || state == State.Finish) {
			return accuracyValue;
		}
		return -(tweenSpinFactor - 0.5f) * 0.5f;
	}

	private void GaugePowerReset () {
		if (panelObject == null) {
			return;
		}
		tweenPowerEnable = true;
		tweenPowerFactor = 0f;
		tweenFlag = false;
	}

	private void GaugePowerOn () {
		if (panelObject == null) {
			return;
		}
		if (tweenPowerEnable == false) {
			tweenPowerFactor = Random.value;
		}
		tweenPowerEnable = true;
	}

	private void GaugePowerStop () {
		if (panelObject == null) {
			return;
		}
		tweenPowerEnable = false;
	}

	private float GetGaugePowerValue() {
		if (state == State.PreFinish || state == State.Finish) {
			return powerValue;
		}
		return tweenPowerFactor;
	}

	/// <summary>
	/// This is the inverse of GetGaugeSpinValue: accuracyValue 0.1 gives factor 0.3, which maps
	/// back to 0.1.
	/// </summary>
	private void GaugeOverrideFactor() {
		if (panelObject == null) {
			return;
		}
		tweenPowerFactor = powerValue;
		tweenSpinFactor = 0.5f - accuracyValue * 2f;
	}

	/// <summary>
	/// Each factor ping-pongs between 0 and 1 and reverses on the frame it crosses a bound, so it
	/// can overshoot by one frame step. Power takes priority, so spin moves only while power is
	/// disabled.
	/// </summary>
	private void TweenValue () {
		if (tweenPowerEnable) {
			if (tweenFlag == false) {
				tweenPowerFactor += Time.deltaTime * powerGaugeSpeed;
				if (tweenPowerFactor >= 1f) {
					tweenFlag = true;
				}
			} else {
				tweenPowerFactor -= Time.deltaTime * powerGaugeSpeed;
				if (tweenPowerFactor <= 0f) {
					tweenFlag = false;
				}
			}
		} else if (tweenSpinEnable) {
			if (tweenFlag == false) {
				tweenSpinFactor += Time.deltaTime * spinGaugeSpeed;
				if (tweenSpinFactor >= 1f) {
					tweenFlag = true;
				}
			} else {
				tweenSpinFactor -= Time.deltaTime * spinGaugeSpeed;
				if (tweenSpinFactor <= 0f) {
					tweenFlag = false;
				}
			}
		}
	}

	/// <summary>
	/// Mathf.Lerp and Quaternion.Lerp clamp the factor to 0..1, so overshoot is not drawn. The mask
	/// and every curve line follow the power factor from their From object toward their To object,
	/// and the spin line rotates by the spin factor.
	/// </summary>
	private void TweenAnimation () {
		if (panelObject == null) {
			return;
		}

		// マスクの位置
		Vector3 dp;
		Vector3 ds;
		if (maskObject != null && maskFromObject != null && maskToObject != null) {
			dp = maskToObject.transform.localPosition - maskFromObject.transform.localPosition;
			ds = maskToObject.transform.localScale - maskFromObject.transform.localScale;
		
			dp.x = Mathf.Lerp (0f, dp.x, tweenPowerFactor);
			dp.y = Mathf.Lerp (0f, dp.y, tweenPowerFactor);
			dp.z = Mathf.Lerp (0f, dp.z, tweenPowerFactor);
			ds.x = Mathf.Lerp (0f, ds.x, tweenPowerFactor);
			ds.y = Mathf.Lerp (0f, ds.y, tweenPowerFactor);
			ds.z = Mathf.Lerp (0f, ds.z, tweenPowerFactor);
			maskObject.transform.localPosition = maskFromObject.transform.localPosition + dp;
			maskObject.transform.localScale = maskFromObject.transform.localScale + ds;
		}

		// 曲線の長さ
		if (curveList != null && curveFromObject != null && curveToObject != null) {
			foreach (GameObject t in curveList) {
				if (t == null) {
					continue;
				}
				ds = curveToObject.transform.localScale - curveFromObject.transform.localScale;

				ds.x = Mathf.Lerp (0f, ds.x, tweenPowerFactor);
				ds.y = Mathf.Lerp (0f, ds.y, tweenPowerFactor);
				ds.z = Mathf.Lerp (0f, ds.z, tweenPowerFactor);
				t.transform.localScale = curveFromObject.transform.localScale + ds;
			}
		}

		// 溝の回転
		if (spinObject != null && spinFromObject != null && spinToObject != null) {
			spinObject.transform.localRotation = Quaternion.Lerp (spinFromObject.transform.localRotation, spinToObject.transform.localRotation, tweenSpinFactor);
		}
	}

	/// <summary>
	/// Stops the preview spin and loads the texture named in Setting from Resources. If loading
	/// fails, the ball keeps its current texture.
	/// </summary>
	private void SetBall () {
		if (ballObject == null) {
			return;
		}
		ballObject.GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
		Texture2D texture = (Texture2D)Resources.Load (textureName, typeof(Texture2D));
		if (texture != null) {
			ballObject.GetComponent<Renderer> ().material.mainTexture = texture;
		}
	}
}
