using UnityEngine;

public class FrameScore {
	public int[] fall;				// 倒したピンの数
	public bool[] split;			// スプリットピンのフラグ
	public int count;				// 投球回数
	public int[] fallPin;			// ピンの状態

	public bool throwed;			// 投球の有無

	public int fallPinkPins;		// ピンクピン倒した数
	public int fallGoldPins;		// ゴールドピン倒した数

	public int frameFall = -1;
	public int framePoint = -1;
	
	public bool fixedFlag;			// フレーム確定したかどうか
	
	public bool final;				// 10フレーム目かどうか

	public FrameScore () {
		fall = new int[3];
		split = new bool[3];
		fallPin = new int[3];
	}

	// ストライクなら
	public bool IsStrike () {
		if (count == 0 && fall[0] == 10) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// A 10 counts as a final-frame strike only on a fresh rack: the first throw, or one after a
	/// strike or spare. Example: 0 then 10 is a spare, not a strike.
	/// </summary>
	public bool IsFinalStrike (int index) {
		if (index < 0 || index >= fall.Length) {
			return false;
		}
		if (fall [index] != 10) {
			return false;
		}
		if (index == 0) {
			return true;
		}
		if (IsFinalStrike (index - 1) || IsFinalSpare (index - 1)) {
			return true;
		}
		return false;
	}

	public bool IsSpare () {
		if (count == 1 && fall[0] + fall[1] == 10) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// A spare needs two consecutive throws that sum to 10, the previous throw being neither a
	/// strike nor a spare. Example: 10, 3, 7 gives a spare at index 2; 3, 7, 3 gives none there.
	/// </summary>
	public bool IsFinalSpare (int index) {
		if (index < 0 || index >= fall.Length) {
			return false;
		}
		if (index <= 0) {
			return false;
		}
		if (IsFinalStrike (index - 1) == true || IsFinalSpare (index - 1) == true) {
			return false;
		}
		if (fall [index] + fall [index - 1] == 10) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when the latest throw started a fresh rack. In the final frame that includes throws
	/// after a strike or spare.
	/// </summary>
	public bool IsFirstThrowed() {
		int baseCount = count;
		if (throwed) {
			baseCount ++;
		}
		if (baseCount == 1) {
			return true;
		} else if (final) {
			if (baseCount == 2 && fall[0] == 10) {
				return true;
			} else if (baseCount == 3 && fall[0] != 10 && fall[0] + fall[1] == 10) {
				return true;
			} else if (baseCount == 3 && fall [0] == 10 && fall [1] == 10) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// throwed adds one on top of count for the throw that ended the frame.
	/// </summary>
	public int GetThrowCount() {
		int baseCount = count;
		if (throwed) {
			baseCount ++;
		}
		return baseCount;
	}
	
	/// <summary>
	/// point is the running total of pins down in the current rack, not this throw's count.
	/// Example: 7 then a total of 9 gives fall[1] = 2. In the final frame a strike or spare resets
	/// the rack, so the next throw is taken as is. Only a strike followed by a non-strike subtracts
	/// fall[1] on the third throw.
	/// </summary>
	public void AddPoint (int point, int pinkPins, int goldPins, int fallFlag, bool splitFlag, ref bool resetPins) {
		resetPins = false;
		split [count] = false;
		fallPin [count] = fallFlag;
		fallPinkPins += pinkPins;
		fallGoldPins += goldPins;
		if (final == false) {
			switch (count) {
			case 0:
				fall [0] = point;
				split [0] = splitFlag;
				if (point == 10) {
					throwed = true;
				}
				break;
			case 1:
				point -= fall [0];
				fall [1] = point;
				throwed = true;
				break;
			}
		} else {
			switch (count) {
			case 0:
				fall [0] = point;
				split [0] = splitFlag;
				if (fall [0] == 10) {
					resetPins = true;
				}
				break;
			case 1:
				if (fall [0] != 10) {
					point -= fall [0];
				}
				fall [1] = point;
				if (fall [1] == 10) {
					resetPins = true;
				} else if (fall [0] == 10 && fall [1] != 10) {
					// After a first-throw strike the second throw is on a new rack, and its split
					// flag is stored in split[1], where the third throw's check reads it.
					split [1] = splitFlag;
				} else if (fall [0] != 10 && fall [0] + fall [1] == 10) {
					resetPins = true;
				} else {
					// Only an open final frame ends after two throws. A strike or spare leaves
					// throwed false so a third throw follows.
					throwed = true;
				}
				break;
			case 2:
				if (fall [0] == 10 && fall [1] != 10) {
					point -= fall [1];
				}
				fall [2] = point;
				throwed = true;
				break;
			}
		}
	}
}
