// Stand-in for the NGUI user-interface kit: widgets keep their values, panels and tweens move their numbers;
// nothing is drawn. A click is the host sending "OnClick" to the button's object.
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlicedSprite : UISprite { }

public class UIRoot : MonoBehaviour { }

public class UICamera : MonoBehaviour { }

public class UIScrollBar : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour
{
	public float volume = 1f;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;

	// Moves the panel and shifts its clip the opposite way, so the same content stays in view.
	internal void Shift (Vector3 delta)
	{
		transform.localPosition += delta;
		clipRange = new Vector4 (clipRange.x - delta.x, clipRange.y - delta.y, clipRange.z, clipRange.w);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public void ResetPosition ()
	{
		GetComponent<UIPanel> ().Shift (-transform.localPosition);
	}

	public void MoveRelative (Vector3 relative)
	{
		GetComponent<UIPanel> ().Shift (relative);
	}
}

// Moves its panel toward target while enabled, then disables itself.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update ()
	{
		Vector3 delta = (target - transform.localPosition) * Mathf.Clamp01 (strength * Time.deltaTime);
		if ((target - transform.localPosition - delta).sqrMagnitude < 0.01f) {
			delta = target - transform.localPosition;
			enabled = false;
		}
		GetComponent<UIPanel> ().Shift (delta);
	}
}

// tweenFactor runs from 0 to 1 going forward and back to 0 in reverse, over duration seconds.
public class UITweener : MonoBehaviour
{
	public AnimationOrTween.Direction direction = AnimationOrTween.Direction.Forward;
	public float tweenFactor;
	public float duration = 0.3f;

	public void Play (bool forward)
	{
		direction = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
		enabled = true;
	}

	void Update ()
	{
		float step = Time.deltaTime / duration * (int)direction;
		tweenFactor = Mathf.Clamp01 (tweenFactor + step);
	}
}

public class TweenColor : UITweener { }

// Plays the tweens of its target; Play(true) turns their direction over, as the kit's toggle does.
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;

	void OnClick ()
	{
		Play (true);
	}

	public void Play (bool forward)
	{
		foreach (UITweener tween in (tweenTarget ? tweenTarget : gameObject).GetComponents<UITweener> ()) {
			tween.Play ((tween.direction == AnimationOrTween.Direction.Forward) != forward);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	bool isCheckedValue = true;

	// A change sends OnActivate(bool) to this object.
	public bool isChecked {
		get { return isCheckedValue; }
		set {
			if (isCheckedValue != value) {
				isCheckedValue = value;
				gameObject.SendMessage ("OnActivate", value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// A click toggles the box.
	void OnClick ()
	{
		isChecked = !isChecked;
	}
}
