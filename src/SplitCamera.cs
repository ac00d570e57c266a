/*
 * Animates a split between two cameras. Play resets the time, and Update advances it to set
 * splitValue. The down camera fills the bottom splitValue share of the screen and the top camera
 * fills the rest.
 */
using UnityEngine;
using SFGI;

public class SplitCamera : MonoBehaviour {
	public Camera	topCamera;
	public Camera	downCamera;
	
	SasaFilmTRS		topSasa;
	SasaFilmTRS		downSasa;
	
	public float	splitValue = 1.0f;
	
	float			animationTime = 1.0f;
		
	// Use this for initialization
	void Start () {
		if(topCamera) {
			topSasa = topCamera.GetComponent<SasaFilmTRS>();
		}
		
		if(downCamera) {
			downSasa = downCamera.GetComponent<SasaFilmTRS>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// どちらか無いとき
		if(!topSasa || !downSasa) {
			return;
		}

		// アニメーション
		animationTime += Time.deltaTime;
		// For example, at time 0.5 each camera gets half the screen with postScale 2. Times below
		// 0 hold the split at 0.
		splitValue = Mathf.Clamp01(animationTime);
		
		// Down表示
		if(splitValue > 0.1f) {
			downCamera.enabled = true;
			downCamera.rect = new Rect(0.0f, 0.0f, 1.0f, splitValue);
			
			downSasa.postScale = new Vector2(1.0f / downCamera.rect.height, 1.0f / downCamera.rect.height);
			
			downSasa.translate.y = splitValue - 1.0f;
		}
		else {
			downCamera.enabled = false;
		}
		
		// Top表示
		if(splitValue < 0.9f) {
			topCamera.enabled = true;
			topCamera.rect = new Rect(0.0f, splitValue, 1.0f, 1.0f - splitValue);
			
			topSasa.postScale = new Vector2(1.0f / topCamera.rect.height, 1.0f / topCamera.rect.height);
			
			topSasa.translate.y = splitValue;
		}
		else {
			topCamera.enabled = false;
		}
	}
	
	// 再生開始
	public void Play() {
		splitValue = 0.0f;
		// The negative start holds the split at 0 for about 0.13 seconds before it begins to grow.
		animationTime = -0.13f;
	}
	
	// 停止
	public void Stop() {
		// Setting the time to 1 leaves the down camera covering the whole screen from the next
		// Update.
		splitValue = 1.0f;
		animationTime = 1.0f;
	}
}
