/*
 * Draws an on-screen button that requests a screenshot. The next Update saves it as
 * screenshot_NNN.png at superSize times the screen resolution, numbering files from zero.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour
{	
    private int fileIndex = 0;
	private bool shotFlag = false;
	private int shotCount = 0;
    public int superSize = 2;
	
	
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		if (shotFlag)
		{
            Application.CaptureScreenshot("screenshot_" + fileIndex.ToString("000") + ".png", superSize);
			Debug.Log("screenshot_" + fileIndex.ToString("000") + ".png");

			shotFlag = false;
            fileIndex++;
		}
	}
	
	void OnGUI()
	{
		if (shotFlag)
		{
			return;
		}
		
		// Keeps the button hidden for ten OnGUI calls after a click.
		if (--shotCount >= 0)
		{
			return;
		}
		
		if (GUI.Button(new Rect(10, 10, 200, 50), "スクリーンショットを撮る"))
		{
			shotCount = 10;
			shotFlag = true;	
		}
	}
	
}
