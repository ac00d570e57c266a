using UnityEngine;

/// <summary>
/// The buy dialog, on its UIRoot (tag "UI Root") with "Yes Button" and "No Button" below it.
/// Coin goods are bought at once; store goods go to the billing plug-in.
/// </summary>
public class BuyMenu : MonoBehaviour
{
	public ShopMenu shopMenu = null;
	public UISprite iconSprite = null;
	public UILabel descriptionLabel = null;
	public UILabel priceLabel = null;
	public UILabel messageLabel = null;

	/// <summary>
	/// Set while a store purchase waits for its answer.
	/// </summary>
	public bool billingFlag = false;

	private GoodsInfo goodsInfo = null;

	public void Setup(GoodsInfo goodsInfo)
	{
		this.goodsInfo = goodsInfo;

		if(iconSprite != null)
		{
			iconSprite.spriteName = goodsInfo.iconName;
		}
		if(descriptionLabel != null)
		{
			descriptionLabel.text = goodsInfo.description;
		}
		if(priceLabel != null)
		{
			priceLabel.text = goodsInfo.price.ToString();
		}
		if(messageLabel != null)
		{
			if(goodsInfo.storeType == GoodsInfo.StoreType.Coin)
			{
				messageLabel.text = goodsInfo.price.ToString() + "コイン" + ConstantValues.MessageBox.BuyConfirm;
			}
			else
			{
				messageLabel.text = goodsInfo.price.ToString() + ConstantValues.MessageBox.CurrencyUnit + ConstantValues.MessageBox.BuyConfirm
					+ "\n" + ConstantValues.MessageBox.BuyConfirm2;
			}
		}
	}

	private void OnButtonClicked(string buttonName)
	{
		switch(buttonName)
		{
		case "Yes Button":
			if(goodsInfo == null || billingFlag)
			{
				break;
			}
			if(goodsInfo.storeType == GoodsInfo.StoreType.Coin)
			{
				GlobalScript.Instance.personalInfo.coin -= goodsInfo.price;
				Bought();
			}
			else
			{
				billingFlag = true;
				UM_InAppPurchaseManager.instance.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinished;
				UM_InAppPurchaseManager.instance.Purchase(goodsInfo.resourceName);
			}
			break;

		case "No Button":
			gameObject.SetActive(false);
			break;
		}
	}

	private void OnPurchaseFlowFinished(UM_PurchaseResult result)
	{
		UM_InAppPurchaseManager.instance.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinished;
		billingFlag = false;

		if(result.isSuccess)
		{
			Bought();
		}
		else
		{
			GlobalObjects globalObjects = SceneFlow.GetGlobalObjects();
			if(globalObjects)
			{
				globalObjects.ShowMessageBox(GlobalObjects.MessageType.ConfirmOKMessage, ConstantValues.MessageBox.CantBuy, false, null);
			}
		}
	}

	/// <summary>
	/// Adds the goods to the player's gear, saves, closes the dialog and marks the shop's list.
	/// </summary>
	private void Bought()
	{
		GlobalScript.Instance.personalInfo.gearsList.Add(new GearsInfo(goodsInfo));
		GlobalScript.Instance.Save();
		gameObject.SetActive(false);
		if(shopMenu != null)
		{
			shopMenu.SoldOutUpdate();
		}
	}
}
