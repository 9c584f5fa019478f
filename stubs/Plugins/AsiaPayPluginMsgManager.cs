// Stands in for AsiaPayPluginMsgManager: the events by which AsiaPay billing reports back. AsiaPayPlugin raises
// them for its answers; only a test may raise a purchase success, through RaisePurchaseSucceeded.
using System;

public static class AsiaPayPluginMsgManager
{
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	// for tests only: AsiaPay reports that productIdentifier was paid
	public static void RaisePurchaseSucceeded(string productIdentifier)
	{
		if (purchaseSuccessfulEvent != null)
			purchaseSuccessfulEvent(productIdentifier);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}
}
