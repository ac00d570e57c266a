/*
 * Every frame, and once in Start, copies the player's ticket and coin counts into two optional
 * labels with thousands separators.
 */
using UnityEngine;

public class NameUI : MonoBehaviour {

	public UILabel		nameLabel;
	public UILabel		pointLabel;

	void Start () {
		int point;
		if ( nameLabel ) {
			point = GlobalScript.Instance.personalInfo.ticket;
			// Caps at seven digits, so 12,345,678 shows as 9,999,999.
			if ( point >= 10000000 ) point = 9999999;
			nameLabel.text = point.ToString("#,0");
		}
		if ( pointLabel ) {
			point = GlobalScript.Instance.personalInfo.coin;
			if ( point >= 100000000 ) point = 99999999;
			pointLabel.text = point.ToString("#,0");
		}
	}
	
	void Update () {
		int point;
		if ( nameLabel ) {
			point = GlobalScript.Instance.personalInfo.ticket;
			if ( point >= 10000000 ) point = 9999999;
			nameLabel.text = point.ToString("#,0");
		}
		if ( pointLabel ) {
			point = GlobalScript.Instance.personalInfo.coin;
			if ( point >= 100000000 ) point = 99999999;
			pointLabel.text = point.ToString("#,0");
		}
	}
}
