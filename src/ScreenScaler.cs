/*
 * Scales this object each frame to the screen size divided by the base object's scale, optionally
 * evenly.
 */
using UnityEngine;

public class ScreenScaler : MonoBehaviour {
	public GameObject baseObject;
	public bool	aspectFit = true;

	// Update is called once per frame
	void Update () {
		if(baseObject != null) {
			
			Vector3 scale = new Vector3(Screen.width / baseObject.transform.localScale.x,
										Screen.height / baseObject.transform.localScale.y,
										1);
			
			// Uses the smaller axis for all three. A 960x540 base on a 1920x1200 screen gives 2
			// and about 2.22, so every axis becomes 2.
			if(aspectFit) {
				if(scale.x > scale.y) {
					scale.x = scale.y;
				}
				else if(scale.y > scale.x) {
					scale.y = scale.x;
				}
				
				scale.z = scale.x;
			}
			
			transform.localScale = scale;
		}
	}
}
