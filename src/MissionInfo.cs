/// <summary>
/// Holds one mission's settings as public mutable fields, each starting at a default such as ten
/// pins, one frame and one ticket, with -1 for enemyIndex, clearCheckID and blocks.
/// </summary>
public class MissionInfo
{
	public int id = 0;
	public string description = string.Empty;
	public int difficulty = 1;
	public int ticket = 1;
	public int frameNumber = 1;
	public bool oneShotReset = false;
	public bool oneShotOnly = true;
	public bool lastThrow = false;
	public int fallPins = 10;
	public int clearPins = 10;
	public int overPoints = 1;
	public bool scoreBoard = false;
	public bool falledClear = true;
	public int enemyIndex = -1;
	public bool cleared = false;
	public int coin = 0;
	public bool lastFrameEnable = false;
	public int clearCheckID = -1;
	public int blocks = -1;
}
