/*
 * Drives crystal purchases through GoogleIAB in a fixed chain. Init hooks the store events and
 * starts billing. Billing support triggers an inventory query for every configured product id, and
 * the inventory fills in each pack's price and sets inited. Purchase raises wait until the store
 * answers; a success grants the pack's crystal count and raises PaymentCompleteEvent.
 */
using UnityEngine;
using System.Collections.Generic;

// Crystal packs bought through the store's billing
public class Payments : MonoBehaviour
{
	public string publicKey;
	public PaymentType[] types;

	public static bool inited = false;
	public static bool wait = false;
	public static CallbackVoid PaymentCompleteEvent;

	public static Payments instance;

	void Awake()
	{
		instance = this;
	}

	public static void Init()
	{
		// Removing before adding keeps a repeated Init from subscribing a handler twice.
		GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
		GoogleIABManager.billingSupportedEvent += OnBillingSupported;
		GoogleIABManager.queryInventorySucceededEvent -= OnInventory;
		GoogleIABManager.queryInventorySucceededEvent += OnInventory;
		GoogleIABManager.purchaseSucceededEvent -= OnPurchase;
		GoogleIABManager.purchaseSucceededEvent += OnPurchase;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		// This reads the component's key, so Awake must already have set instance.
		GoogleIAB.init(instance.publicKey);
	}

	static void OnBillingSupported()
	{
		GoogleIAB.queryInventory(System.Array.ConvertAll(instance.types, type => type.productId));
	}

	// The store's prices
	static void OnInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		foreach (GoogleSkuInfo sku in skus) {
			PaymentType type = GetPaymentType(sku.productId);
			// A store product with no matching PaymentType is skipped.
			if (type != null) type.price = sku.price;
		}
		inited = true;
	}

	public static PaymentType GetPaymentType(string productId)
	{
		foreach (PaymentType type in instance.types) if (type.productId == productId) return type;
		return null;
	}

	public static void Purchase(string productId)
	{
		wait = true;
		GoogleIAB.purchaseProduct(productId);
	}

	static void OnPurchase(GooglePurchase purchase)
	{
		wait = false;
		PlayerItems.AddItem("crystal", GetPaymentType(purchase.productId).count);
		if (PaymentCompleteEvent != null) PaymentCompleteEvent();
	}

	static void OnPurchaseFailed(string error)
	{
		wait = false;
		Console.Log("Payments - " + error);
	}
}
