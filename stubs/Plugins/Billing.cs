// Stand-in of Prime31's Google Play billing plugin (GoogleIAB). The store is local: it lists the asked
// products at one price and answers every purchase unpaid. Only a test's own call (paidForTests) pays.
using System;
using System.Collections.Generic;

public class GoogleSkuInfo { public string productId; public string price; }
public class GooglePurchase { public string productId; }

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	internal static void Supported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	/// <summary>
	/// This stub always passes an empty purchase list, unlike the real plugin, which also reports
	/// the products the account already owns.
	/// </summary>
	internal static void Inventory(List<GoogleSkuInfo> skus) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(new List<GooglePurchase>(), skus); }
	internal static void Purchased(string sku) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(new GooglePurchase { productId = sku }); }
	internal static void Failed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}

public static class GoogleIAB
{
	public static bool paidForTests;
	public static void init(string publicKey) { PluginCallback.Later(GoogleIABManager.Supported); }
	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> list = new List<GoogleSkuInfo>();
		foreach (string sku in skus) list.Add(new GoogleSkuInfo { productId = sku, price = "1.00 USD" });
		PluginCallback.Later(() => GoogleIABManager.Inventory(list));
	}
	public static void purchaseProduct(string sku)
	{
		bool paid = paidForTests;
		PluginCallback.Later(() => { if (paid) GoogleIABManager.Purchased(sku); else GoogleIABManager.Failed("unpaid: the local store takes no payment"); });
	}
}
