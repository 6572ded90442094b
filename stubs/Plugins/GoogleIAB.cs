// Stands in for the billing plugin (GoogleIAB, GoogleSkuInfo): no store is reached. Every purchase
// is answered unpaid, to whoever listens on purchase_answered; only a test's own call
// (test_pays = true) makes it answer paid.
using System;
using UnityEngine;

public static class GoogleIAB
{
	public static Action<string, bool> purchase_answered;
	public static bool test_pays;

	public static void purchaseProduct(string sku, string developerPayload)
	{
		Debug.Log("purchaseProduct: " + sku + (test_pays ? " (paid)" : " (unpaid)"));
		if (purchase_answered != null) purchase_answered(sku, test_pays);
	}
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}
