// Stand-in for the mobile billing plug-in: there is no store here. It answers unpaid: not inited, nothing
// purchased, every purchase fails. Only a test's own call (SetForTest) may change what it answers.
using System;
using System.Collections.Generic;

public class UM_InAppProductTemplate
{
	public string price;
	public string description;
}

public class UM_InAppProduct
{
	public string id;
	public UM_InAppProductTemplate template = new UM_InAppProductTemplate ();
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager
{
	static readonly UM_InAppPurchaseManager manager = new UM_InAppPurchaseManager ();
	readonly HashSet<string> purchased = new HashSet<string> ();

	public static UM_InAppPurchaseManager instance { get { return manager; } }
	public bool IsInited { get; private set; }
	public event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

	public bool IsProductPurchased (string productId) { return purchased.Contains (productId); }

	// No store: the purchase flow ends at once, unpaid.
	public void Purchase (string productId)
	{
		UM_PurchaseResult result = new UM_PurchaseResult ();
		result.product = new UM_InAppProduct ();
		result.product.id = productId;
		if (OnPurchaseFlowFinishedAction != null) {
			OnPurchaseFlowFinishedAction (result);
		}
	}

	/// <summary>Tests only: marks the store inited and a product as purchased (null for none).</summary>
	public void SetForTest (bool inited, string purchasedId)
	{
		IsInited = inited;
		purchased.Clear ();
		if (purchasedId != null) {
			purchased.Add (purchasedId);
		}
	}
}

public class UltimateMobileSettings
{
	static readonly UltimateMobileSettings settings = new UltimateMobileSettings ();
	public static UltimateMobileSettings Instance { get { return settings; } }
	public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct> ();
}

// The native dialog is printed; the host may close it with Close().
public class MobileNativeMessage
{
	public event Action OnComplete;

	public MobileNativeMessage (string title, string message)
	{
		Console.WriteLine ("[" + title + "] " + message);
	}

	public void Close ()
	{
		if (OnComplete != null) {
			OnComplete ();
		}
	}
}
