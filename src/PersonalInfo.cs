using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's saved belongings: tickets, coins, characters, owned goods and cleared missions.
/// </summary>
public class PersonalInfo
{
	public int ticket;
	public int coin;
	public CharactorInfo[] charactorsInfo;
	public List<GearsInfo> gearsList = new List<GearsInfo>();

	List<int> clearMissions = new List<int>();

	/// <summary>
	/// Each character starts as a copy of its default; only the default character is unlocked.
	/// </summary>
	public PersonalInfo(CharactorInfo[] defaultCharactorsInfo)
	{
		charactorsInfo = new CharactorInfo[defaultCharactorsInfo.Length];
		for(int i = 0; i < charactorsInfo.Length; i++)
		{
			charactorsInfo[i] = defaultCharactorsInfo[i].Clone();
			charactorsInfo[i].unlock = (i == ConstantValues.DefaultCharactorIndex);
		}
	}

	/// <summary>
	/// True when a goods of that id is already owned.
	/// </summary>
	public bool EnoughGears(GoodsInfo goodsInfo)
	{
		foreach(GearsInfo gearsInfo in gearsList)
		{
			if(gearsInfo.itemInfo.id == goodsInfo.id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Records a cleared mission; true only the first time for that id.
	/// </summary>
	public bool AddClearMission(int id)
	{
		if(clearMissions.Contains(id))
		{
			return false;
		}
		clearMissions.Add(id);
		return true;
	}

	public void Save()
	{
		PlayerPrefs.SetInt("Ticket", ticket);
		PlayerPrefs.SetInt("Coin", coin);
		for(int i = 0; i < charactorsInfo.Length; i++)
		{
			PlayerPrefs.SetInt("CharactorUnlock" + i, charactorsInfo[i].unlock ? 1 : 0);
		}

		List<string> gearIds = new List<string>();
		foreach(GearsInfo gearsInfo in gearsList)
		{
			gearIds.Add(gearsInfo.itemInfo.id.ToString());
		}
		PlayerPrefs.SetString("Gears", string.Join(",", gearIds.ToArray()));

		List<string> missionIds = new List<string>();
		foreach(int id in clearMissions)
		{
			missionIds.Add(id.ToString());
		}
		PlayerPrefs.SetString("ClearMissions", string.Join(",", missionIds.ToArray()));
	}

	public void Load()
	{
		ticket = PlayerPrefs.GetInt("Ticket", ticket);
		coin = PlayerPrefs.GetInt("Coin", coin);
		for(int i = 0; i < charactorsInfo.Length; i++)
		{
			charactorsInfo[i].unlock = PlayerPrefs.GetInt("CharactorUnlock" + i, charactorsInfo[i].unlock ? 1 : 0) == 1;
		}

		// Owned goods are saved by id and matched back to the goods data.
		gearsList.Clear();
		string gears = PlayerPrefs.GetString("Gears", string.Empty);
		if(gears.Length > 0)
		{
			ArrayList goodsList = new ArrayList();
			GoodsInfo.GetResource(goodsList);
			foreach(string id in gears.Split(','))
			{
				foreach(GoodsInfo goodsInfo in goodsList)
				{
					if(goodsInfo.id.ToString() == id)
					{
						gearsList.Add(new GearsInfo(goodsInfo));
					}
				}
			}
		}

		clearMissions.Clear();
		foreach(string id in PlayerPrefs.GetString("ClearMissions", string.Empty).Split(','))
		{
			if(id.Length > 0)
			{
				clearMissions.Add(int.Parse(id));
			}
		}
	}
}
