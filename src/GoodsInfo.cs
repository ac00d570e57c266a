using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One goods of the shop, read from Resources/GoodsInfo.txt.
/// </summary>
public class GoodsInfo
{
	public enum GoodsType
	{
		Charactor,
		Costume,
		Ball,
		Item,
	}

	/// <summary>
	/// Coin goods are paid with coins; the others go through the store.
	/// </summary>
	public enum StoreType
	{
		Coin,
		NonConsumable,
		OnceConsumable,
		Restore,
	}

	public int id;
	public GoodsType goodsType;
	public StoreType storeType;
	public string resourceName = string.Empty;
	public string iconName = string.Empty;
	public string description = string.Empty;
	public int price;
	/// <summary>
	/// -1 for everyone, otherwise the only character index the goods is listed for.
	/// </summary>
	public int dedicated = -1;
	public bool soldOut;

	/// <summary>
	/// Replaces the list's contents with the goods of the data file. Each line reads
	/// id,goodsType,storeType,resourceName,iconName,price,dedicated,description; lines starting
	/// with '#' are comments.
	/// </summary>
	public static void GetResource(ArrayList goodsList)
	{
		goodsList.Clear();

		TextAsset textAsset = Resources.Load<TextAsset>("GoodsInfo");
		foreach(string line in textAsset.text.Split('\n'))
		{
			string row = line.Trim();
			if(row.Length == 0 || row.StartsWith("#"))
			{
				continue;
			}

			string[] items = row.Split(new char[] { ',' }, 8);
			GoodsInfo goodsInfo = new GoodsInfo();
			goodsInfo.id = int.Parse(items[0]);
			goodsInfo.goodsType = (GoodsType)Enum.Parse(typeof(GoodsType), items[1]);
			goodsInfo.storeType = (StoreType)Enum.Parse(typeof(StoreType), items[2]);
			goodsInfo.resourceName = items[3];
			goodsInfo.iconName = items[4];
			goodsInfo.price = int.Parse(items[5]);
			goodsInfo.dedicated = int.Parse(items[6]);
			goodsInfo.description = items[7].Replace("\\n", "\n");
			goodsList.Add(goodsInfo);
		}
	}
}
