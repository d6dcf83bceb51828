// Stand-in for Google Play billing from Stan's Assets' Ultimate Mobile / Android Native
// (AndroidInAppPurchaseManager, its Client and Inventory, BillingResult, GooglePurchaseTemplate,
// GoogleProductTemplate). The store connects and lists the products, but nobody pays: a purchase answers
// "user cancelled", and a consume of what was not bought fails. Only a test may pay, with TestPay(sku),
// which makes the next purchase of sku succeed (its receipt is still refused by the server stand-in).
using System;
using System.Collections.Generic;

public class GooglePurchaseTemplate
{
	public enum PurchaseState { Purchased, Cancelled, Refunded }
	public PurchaseState State;
	public string SKU = "";
	public string OriginalJson = "";
	public string Signature = "";
}

public class GoogleProductTemplate
{
	public string SKU = "";
	public string LocalizedPrice = "";
}

public class BillingResult
{
	public const int OK = 0, USER_CANCELED = 1, ITEM_NOT_OWNED = 8;
	public int response { get; private set; }
	public GooglePurchaseTemplate purchase { get; private set; }
	public bool isSuccess { get { return response == OK; } }
	public bool isFailure { get { return !isSuccess; } }
	public BillingResult(int response, GooglePurchaseTemplate purchase = null) { this.response = response; this.purchase = purchase; }
}

public class AndroidInventory
{
	internal Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();
	public GoogleProductTemplate GetProductDetails(string sku)
	{
		GoogleProductTemplate p;
		return products.TryGetValue(sku, out p) ? p : null;
	}
}

public class AndroidInAppPurchaseManager
{
	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	static AndroidInAppPurchaseManager m_Client;
	public static AndroidInAppPurchaseManager Client { get { return m_Client ?? (m_Client = new AndroidInAppPurchaseManager()); } }

	List<string> skus = new List<string>();
	string paidSku;
	public AndroidInventory Inventory { get; private set; }

	/// <summary>A test's own payment: the next purchase of sku is paid.</summary>
	public static void TestPay(string sku) { Client.paidSku = sku; }

	public void AddProduct(string sku) { skus.Add(sku); }
	public void Connect() { Raise(ActionBillingSetupFinished, new BillingResult(BillingResult.OK)); }
	public void RetrieveProducDetails()
	{
		Inventory = new AndroidInventory();
		foreach (string sku in skus) Inventory.products[sku] = new GoogleProductTemplate { SKU = sku, LocalizedPrice = "" };
		Raise(ActionRetrieveProducsFinished, new BillingResult(BillingResult.OK));
	}

	public void Purchase(string sku, string developerPayload)
	{
		if (paidSku != sku) { Raise(ActionProductPurchased, new BillingResult(BillingResult.USER_CANCELED)); return; }
		paidSku = null;
		GooglePurchaseTemplate p = new GooglePurchaseTemplate { State = GooglePurchaseTemplate.PurchaseState.Purchased, SKU = sku };
		p.OriginalJson = "{\"productId\":\"" + sku + "\",\"developerPayload\":\"" + developerPayload + "\",\"purchaseState\":0}";
		Inventory.Purchases.Add(p);
		Raise(ActionProductPurchased, new BillingResult(BillingResult.OK, p));
	}

	public void Consume(string sku)
	{
		GooglePurchaseTemplate p = Inventory == null ? null : Inventory.Purchases.Find(x => x.SKU == sku);
		if (p == null) { Raise(ActionProductConsumed, new BillingResult(BillingResult.ITEM_NOT_OWNED)); return; }
		Inventory.Purchases.Remove(p);
		Raise(ActionProductConsumed, new BillingResult(BillingResult.OK, p));
	}

	static void Raise(Action<BillingResult> e, BillingResult r) { if (e != null) e(r); }
}
