// Stand-in for Stan's Assets' Ultimate Mobile billing (UM_InAppPurchaseManager). It connects a frame
// after Connect; its catalogue is the products the scene registers in InAppProducts, as the
// plugin's settings would. Every purchase answers unpaid: no start, setting or class of the game
// makes one succeed; only a test may raise OnPurchaseFinished itself.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppProduct {
	public string id { get; set; } = "";
	public string DisplayName { get; set; } = "";
	public string LocalizedPrice { get; set; } = "";
	public bool IsConsumable { get; set; }
}

public class UM_BillingConnectionResult {
	public bool isSuccess { get; set; }
}

public class UM_PurchaseResult {
	public bool isSuccess { get; set; }
}

public class UM_InAppPurchaseManager {
	public static UM_InAppPurchaseManager Client { get; } = new UM_InAppPurchaseManager();
	public static List<UM_InAppProduct> InAppProducts { get; } = new List<UM_InAppProduct>();

	public Action<UM_BillingConnectionResult> OnServiceConnected;
	public Action<UM_PurchaseResult> OnPurchaseFinished;

	public void Connect() {
		Engine.Later(() => OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true }));
	}

	public void Purchase(string productId) {
		Debug.Log("Billing: purchase of " + productId + " answered unpaid");
		Engine.Later(() => OnPurchaseFinished?.Invoke(new UM_PurchaseResult { isSuccess = false }));
	}
}
