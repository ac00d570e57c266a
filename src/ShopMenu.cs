/*
 * Builds the shop's goods list for one category at a time, creating one prefab row per matching
 * GoodsInfo under the grid and filling in its icon, description, price and price background.
 * SoldOutUpdate marks goods as sold from store purchases or owned gears and then rebuilds the
 * current category. OnButtonClicked switches category by setting currentGoodsType, the caption,
 * the frame sprite and the list, and resets the scroll. For a row click it parses the goodsList
 * index back out of the button name, runs coin and ownership checks, and either shows a message or
 * opens the buy UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TRS_Library;

public class ShopMenu : MonoBehaviour
{
	public HomeMenu homeMenu = null;
	public UIRoot buyUIRoot = null;
	public UIRoot nameUIRoot = null;
	public GameObject goodsItemPrefab = null;

	/// <summary>
	/// Filled once in Start, in resource order; each row's button name carries an index into this
	/// list, so the order must stay the same between building the rows and handling clicks.
	/// </summary>
	private ArrayList goodsList = new ArrayList();
	
	private UILabel captionLabel = null;
	private UISlicedSprite goodsFrameSprite = null;
	private GameObject draggableObject = null;
	private GameObject goodsGrid = null;

	private GoodsInfo.GoodsType currentGoodsType;

	/// <summary>
	/// Goods with a non-negative dedicated value are shown only when it equals this character
	/// index; it is read in Start and again in Reset.
	/// </summary>
	private int selectCharactorIndex = -1;
	// Use this for initialization
	void Start ()
	{
		selectCharactorIndex = GlobalScript.Instance.matchInfo.playersCharactorIndex[0];

		// These lookups depend on the scene hierarchy paths; any object not found leaves its field
		// null, and the code that uses it is skipped.
		GameObject captionObject = GameObject.Find("Goods Gruop/Caption Label");
		if(captionObject != null)
		{
			captionLabel = captionObject.GetComponent<UILabel>();
		}

		GameObject goodsFrameObject = GameObject.Find("Goods Gruop/Frame Sprite");
		if(goodsFrameObject != null)
		{
			goodsFrameSprite = goodsFrameObject.GetComponent<UISlicedSprite>();
		}

		draggableObject = GameObject.Find("Goods Gruop/Scroll List");
		goodsGrid = GameObject.Find("Goods Grid");

		GoodsInfo.GetResource(goodsList);
		
		currentGoodsType = GoodsInfo.GoodsType.Charactor;
		SoldOutUpdate();
		// SoldOutUpdate has already built the Charactor list; this call also sets the caption and
		// frame sprite, rebuilds the list and resets the scroll.
		OnButtonClicked("Charactor in Shop Button");
	}

	public void SoldOutUpdate()
	{
		foreach(GoodsInfo goodsInfo in goodsList)
		{
			if(goodsInfo == null)
			{
				continue;
			}
			
			// Items count as sold only for the non-consumable and once-consumable store types when
			// the store reports the product as purchased; other goods count as sold when any owned
			// gear's item id matches. The flag is only ever set to true here.
			if(goodsInfo.goodsType == GoodsInfo.GoodsType.Item)
			{
				if((goodsInfo.storeType == GoodsInfo.StoreType.NonConsumable) ||
				   (goodsInfo.storeType == GoodsInfo.StoreType.OnceConsumable))
				{
					if(UM_InAppPurchaseManager.instance.IsProductPurchased(goodsInfo.resourceName))
					{
						goodsInfo.soldOut = true;
					}
				}
			}
			else
			{
				foreach(GearsInfo gearsInfo in GlobalScript.Instance.personalInfo.gearsList)
				{
					if(gearsInfo.itemInfo.id == goodsInfo.id)
					{
						goodsInfo.soldOut = true;
					}
				}
			}
		}
		
		ChangeGoodsList(currentGoodsType);
	}

	private void ChangeGoodsList(GoodsInfo.GoodsType goodsType)
	{
		if(goodsGrid == null)
		{
			return;
		}

		// Destroy takes effect at the end of the frame, so the old rows remain children while the
		// new rows are added.
		for(int i = (goodsGrid.transform.childCount-1); i >= 0; i--)
		{
			Destroy(goodsGrid.transform.GetChild(i).gameObject);
		}

		GameObject newObject = null;
		// count is the row's position among the shown rows, and i is its index in goodsList; for
		// example, the third shown row gets count 2 and sits at y = -240.
		int count = 0;
		for(int i = 0; i < goodsList.Count; i++)
		{
			GoodsInfo goodsInfo = goodsList[i] as GoodsInfo;
			if(goodsInfo == null)
			{
				continue;
			}

			if(goodsInfo.goodsType != goodsType)
			{
				continue;
			}

			// A negative dedicated value means the goods are shown for every character.
			if((goodsInfo.dedicated >= 0) && (goodsInfo.dedicated != selectCharactorIndex))
			{
				continue;
			}

			newObject = Instantiate(goodsItemPrefab);
			if((newObject != null) && (newObject.transform.childCount > 0))
			{
				newObject.name = goodsItemPrefab.name + " " + count.ToString();
				newObject.transform.parent = goodsGrid.transform;
				newObject.transform.localPosition = new Vector3(0, (count * -120), 0);
				newObject.transform.localRotation = Quaternion.identity;
				newObject.transform.localScale = Vector3.one;

				GameObject goodsObject = newObject.transform.GetChild(0).gameObject;
				if(goodsObject == null)
				{
					continue;
				}
	
				// The name uses i rather than count, so OnButtonClicked can index goodsList
				// directly from it.
				goodsObject.name = "Goods Button " + i.ToString();
				// A sold-out row has its collider turned off so it cannot be clicked.
				if(goodsInfo.soldOut == false)
				{
					goodsObject.GetComponent<Collider>().enabled = true;
				}
				else
				{
					goodsObject.GetComponent<Collider>().enabled = false;
				}

				UILabel priceLabel = null;
				UILabel descriptionLabel = null;
				foreach(Transform child in goodsObject.transform)
				{
					if(child.gameObject == false)
					{
						continue;
					}
	
					UILabel uiLabel = child.GetComponent<UILabel>();
					UISprite uiSprite = child.GetComponent<UISprite>();
					UIWidget uiWidget = child.GetComponent<UIWidget>();
	
					switch(child.name)
					{
					case "Background":
					{
						uiWidget.color = Color.white;
					}
						break;
						
					case "Item Icon":
					{
						if(uiSprite)
						{
							uiSprite.spriteName = goodsInfo.iconName;
						}
					}
						break;

					case "Description Label":
					{
						if(uiLabel)
						{
							uiLabel.text = goodsInfo.description;
						}
						
						descriptionLabel = uiLabel;
					}
						break;
						
					case "Price Label":
					{
						priceLabel = uiLabel;

						if(uiLabel)
						{
							if(goodsInfo.soldOut == false)
							{
								uiLabel.text = goodsInfo.price.ToString();
							}
							else
							{
								uiLabel.text = "SOLD";
							}
						}
					}
						break;
						
					// Coin-priced goods show the coin price background, and every other store type
					// shows the yen background instead.
					case "Price Background":
					{
						if(goodsInfo.storeType == GoodsInfo.StoreType.Coin)
						{
							child.gameObject.SetActive(true);
						}
						else
						{
							child.gameObject.SetActive(false);
						}
					}
						break;

					case "Price Yen Background":
					{
						if(goodsInfo.storeType == GoodsInfo.StoreType.Coin)
						{
							child.gameObject.SetActive(false);
						}
						else
						{
							child.gameObject.SetActive(true);
						}
					}
						break;
					}
					
					// This is checked after every child, so once both labels have been seen it
					// runs again for each later child. The store product whose id equals
					// resourceName overrides the price (unless sold out) and the description when
					// its template values are non-empty.
					if((priceLabel != null) && (descriptionLabel != null))
					{
						foreach(UM_InAppProduct product in UltimateMobileSettings.Instance.InAppProducts)
						{
							if(product == null)
							{
								continue;
							}
							
							if(product.id == goodsInfo.resourceName)
							{
								if(product.template != null)
								{
									if((goodsInfo.soldOut == false) && (product.template.price != null) && (product.template.price != string.Empty))
									{										
										priceLabel.text = product.template.price;
									}
									
									if((product.template.description != null) && (product.template.description != string.Empty))
									{
										descriptionLabel.text = product.template.description;
									}
								}
							}
						}
					}
				}
			}

			// count advances for every goods entry that passed the filters, even when its row
			// setup was skipped because the prefab had no children.
			++count;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Returns the shop to the Charactor category for the current first player's character;
	/// SoldOutUpdate rebuilds the list before the scroll and caption are reset.
	/// </summary>
	public void Reset()
	{
		selectCharactorIndex = GlobalScript.Instance.matchInfo.playersCharactorIndex[0];
		currentGoodsType = GoodsInfo.GoodsType.Charactor;
		SoldOutUpdate();

		ScrollReset();
		
		if(captionLabel != null)
		{
			captionLabel.text = "キャラクター ショップ";
		}
		if(goodsFrameSprite != null)
		{
			goodsFrameSprite.spriteName = "Chra_Waku";
		}
	}

	/// <summary>
	/// Puts the scroll object back at its origin, sets the clip range y to -10 while keeping x, z
	/// and w, and stops any SpringPanel so it does not pull the list away again.
	/// </summary>
	private void ScrollReset()
	{
		UIPanel uiPanel = null;
		SpringPanel springPanel = null;
		if(draggableObject != null)
		{
			uiPanel = draggableObject.GetComponent<UIPanel>();
			springPanel = draggableObject.GetComponent<SpringPanel>();
		}

		if(uiPanel != null)
		{
			draggableObject.transform.localPosition = Vector3.zero;
			uiPanel.clipRange = new Vector4(uiPanel.clipRange.x, -10f, uiPanel.clipRange.z, uiPanel.clipRange.w);
		}
		
		if(springPanel != null)
		{
			springPanel.enabled = false;
		}
	}
	
	private void OnButtonClicked(string buttonName)
	{
		if(buttonName == null)
		{
			return;
		}

		switch(buttonName)
		{
		// Back closes the buy UI when it is open; otherwise it leaves the shop through HomeMenu.
		case "Back Button":
		{
			if(buyUIRoot && buyUIRoot.gameObject.activeSelf)
			{
				buyUIRoot.gameObject.SetActive(false);
			}
			else
			{
				if(homeMenu != null)
				{
					homeMenu.GoBack();
				}
			}
		}
			break;
			
		case "Charactor in Shop Button":
		{
			currentGoodsType = GoodsInfo.GoodsType.Charactor;

			if(captionLabel != null)
			{
				captionLabel.text = "キャラクター ショップ";			
			}
			if(goodsFrameSprite != null)
			{
				goodsFrameSprite.spriteName = "Chra_Waku";
			}
			
			ChangeGoodsList(GoodsInfo.GoodsType.Charactor);
			ScrollReset();
		}
			break;
			
		case "Costume Button":
		{
			currentGoodsType = GoodsInfo.GoodsType.Costume;

			if(captionLabel != null)
			{
				captionLabel.text = "コスチューム ショップ";
			}
			if(goodsFrameSprite != null)
			{
				goodsFrameSprite.spriteName = "Cost_Waku";
			}
			
			ChangeGoodsList(GoodsInfo.GoodsType.Costume);
			ScrollReset();
		}
			break;
			
		case "Ball Button":
		{
			currentGoodsType = GoodsInfo.GoodsType.Ball;

			if(captionLabel != null)
			{
				captionLabel.text = "ボール ショップ";
			}
			if(goodsFrameSprite != null)
			{
				goodsFrameSprite.spriteName = "Ball_Waku";
			}

			ChangeGoodsList(GoodsInfo.GoodsType.Ball);
			ScrollReset();
		}
			break;
			
		case "Item Button":
		{
			currentGoodsType = GoodsInfo.GoodsType.Item;

			if(captionLabel != null)
			{
				captionLabel.text = "アイテム ショップ";
			}
			if(goodsFrameSprite != null)
			{
				goodsFrameSprite.spriteName = "Item_Waku";
			}

			ChangeGoodsList(GoodsInfo.GoodsType.Item);
			ScrollReset();
		}
			break;
		}
		
		// "Goods Button " is 13 characters long and its suffix is the goodsList index; for
		// example, "Goods Button 7" gives index 7.
		if(buttonName.Length > 13)
		{
			if(buttonName.Substring(0, 13) == "Goods Button ")
			{
				int index = -1;
				string indexString = buttonName.Substring(13);
				if(indexString != null)
				{
					index = int.Parse(indexString);
				}

				if((index >= 0) && (index < goodsList.Count))
				{
					GoodsInfo goodsInfo = goodsList[index] as GoodsInfo;
					// Checks run in order: a coin price above the balance, then store goods while
					// the coin balance is at or above BuyLimitCoinValue, then owning enough gears.
					// Each one shows its message only when no message is already open.
					if((goodsInfo.storeType == GoodsInfo.StoreType.Coin) &&
						(goodsInfo.price > GlobalScript.Instance.personalInfo.coin))
					{
						// コインが足りません。
						GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
						if(globalObjects)
						{
							if(globalObjects.CurrentMesage == GlobalObjects.MessageType.None)
							{
								globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKMessage, ConstantValues.MessageBox.CoinNotEnough, false, null);
							}
						}
					}
						else
					if((goodsInfo.storeType != GoodsInfo.StoreType.Coin) &&
						(goodsInfo.storeType != GoodsInfo.StoreType.Restore) &&
						(GlobalScript.Instance.personalInfo.coin >= ConstantValues.BuyLimitCoinValue))
					{
						// コインは十分に所持しています。
						GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
						if(globalObjects)
						{
							if(globalObjects.CurrentMesage == GlobalObjects.MessageType.None)
							{
								globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKMessage, ConstantValues.MessageBox.CoinEnough, false, null);
							}
						}
					}
						else
					if(GlobalScript.Instance.personalInfo.EnoughGears(goodsInfo))
					{
						// もう十分に所持しています。
						GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
						if(globalObjects)
						{
							if(globalObjects.CurrentMesage == GlobalObjects.MessageType.None)
							{
								globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKMessage, ConstantValues.MessageBox.ItemEnough, false, null);
							}
						}
					}
					else
					if(buyUIRoot != null)
					{
						// For store goods, the warnings about an uninitialised store or an ongoing
						// billing are only shown as messages; the buy UI is still activated and
						// set up afterwards.
						BuyMenu buyMenu = buyUIRoot.GetComponent<BuyMenu>();						
						if(goodsInfo.storeType != GoodsInfo.StoreType.Coin)
						{
							GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
							if(UM_InAppPurchaseManager.instance.IsInited == false)
							{
								// ストアが初期化されていない
								if(globalObjects)
								{
									if(globalObjects.CurrentMesage == GlobalObjects.MessageType.None)
									{
										globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKMessage, ConstantValues.MessageBox.StoreInitFailed, false, null);
									}
								}
							}
							else
							if(buyMenu.billingFlag && globalObjects)
							{
								// まだ処理中
								if(globalObjects.CurrentMesage == GlobalObjects.MessageType.None)
								{
									globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKMessage, ConstantValues.MessageBox.NowBuying, false, null);
								}
							}
						}

						buyUIRoot.gameObject.SetActive(true);
						if(buyMenu != null)
						{
							buyMenu.Setup(goodsInfo);
						}
					}
				}
			}
		}
	}
}
