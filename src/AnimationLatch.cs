/*
 * Saves the local position and rotation when enabled, then rewrites them in LateUpdate, after
 * animation has run, for four frames before turning itself off.
 */
using UnityEngine;

// トランスフォームの値を固定
public class AnimationLatch : MonoBehaviour
{
	// Animationの後に回転値が設定されているかを利用して設置場所・角度を固定するスクリプト
	private Quaternion latchRotation;
	private Vector3 latchPosition;
	private int latchCount;

	// ラッチ作動
	void OnEnable()
	{
		latchRotation = transform.localRotation;
		latchPosition = transform.localPosition;
	}
	
	// ラッチ
	void LateUpdate()
	{
		transform.localRotation = latchRotation;
		transform.localPosition  = latchPosition;
		latchCount--;
		if(latchCount <= 0)
		{
			enabled = false;
		}
	}
	
	public void AnimationLatchStart()
	{
		enabled = true;
		// Set after enabling, so OnEnable has already captured the current transform; LateUpdate
		// counts 4 down to 0 and disables on the fourth frame.
		latchCount = 4;
	}
}
