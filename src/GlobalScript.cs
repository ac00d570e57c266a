using UnityEngine;

/// <summary>
/// State shared by every scene. Created on first use, reading back what Save wrote.
/// </summary>
public class GlobalScript
{
	static GlobalScript instance;

	/// <summary>
	/// Setting it (for example to null) lets the next use start again from the saved state.
	/// </summary>
	public static GlobalScript Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GlobalScript();
			}
			return instance;
		}
		set { instance = value; }
	}

	public MatchInfo matchInfo;
	public PersonalInfo personalInfo;
	public StarRewardScript starReward;
	public SceneFlow sceneFlow;
	public CharactorInfo[] defaultCharactorsInfo;
	public int SelectionHomeIndex;

	public bool IsSound { get; set; }
	public bool IsMusic { get; set; }
	public bool IsReplay { get; set; }

	public GlobalScript()
	{
		// Index 0 has a light ball, 1 a middle one, 2 a heavy one.
		defaultCharactorsInfo = new CharactorInfo[ConstantValues.CharactorNumber];
		defaultCharactorsInfo[0] = NewCharactor(0, 4.5f, 400, 800, 700, 600);
		defaultCharactorsInfo[1] = NewCharactor(1, 5.5f, 600, 600, 600, 600);
		defaultCharactorsInfo[2] = NewCharactor(2, 6.5f, 900, 400, 400, 600);

		matchInfo = new MatchInfo();
		sceneFlow = new SceneFlow();
		personalInfo = new PersonalInfo(defaultCharactorsInfo);
		starReward = new StarRewardScript(personalInfo);

		IsSound = PlayerPrefs.GetInt("Sound", 1) == 1;
		IsMusic = PlayerPrefs.GetInt("Music", 1) == 1;
		IsReplay = PlayerPrefs.GetInt("Replay", 1) == 1;
		SelectionHomeIndex = PlayerPrefs.GetInt("SelectionHomeIndex", 0);
		personalInfo.Load();
		starReward.Load();
	}

	static CharactorInfo NewCharactor(int index, float ballMass, int power, int spin, int technique, int love)
	{
		CharactorInfo charactorInfo = new CharactorInfo();
		charactorInfo.name = ConstantValues.Charactor.GetName(index);
		charactorInfo.ballName = "ball" + (index + 1).ToString("000");
		charactorInfo.ballMass = ballMass;
		charactorInfo.power = power;
		charactorInfo.spin = spin;
		charactorInfo.technique = technique;
		charactorInfo.love = love;
		return charactorInfo;
	}

	public void Save()
	{
		PlayerPrefs.SetInt("Sound", IsSound ? 1 : 0);
		PlayerPrefs.SetInt("Music", IsMusic ? 1 : 0);
		PlayerPrefs.SetInt("Replay", IsReplay ? 1 : 0);
		PlayerPrefs.SetInt("SelectionHomeIndex", SelectionHomeIndex);
		personalInfo.Save();
		starReward.Save();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The Android back key arrives as Escape.
	/// </summary>
	public static bool IsAndroidBackKey()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}

	/// <summary>
	/// True when a ray from the camera at that screen point hits the ad banner's collider.
	/// </summary>
	public static bool IsTouchAdArea(Camera camera, Vector2 point)
	{
		foreach(RaycastHit hit in Physics.RaycastAll(camera.ScreenPointToRay(point)))
		{
			if(hit.collider.name == "AdArea")
			{
				return true;
			}
		}
		return false;
	}
}
