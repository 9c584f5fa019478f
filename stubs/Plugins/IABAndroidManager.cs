// Stands in for prime31's IABAndroidManager: the events by which Google Play billing reports back. IABAndroid
// raises them for its answers; only a test may raise a purchase success, through RaisePurchaseSucceeded.
using System;

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseRefundedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	// for tests only: the store reports that productId was paid
	public static void RaisePurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId);
	}

	internal static void OnBillingSupported(bool isSupported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(isSupported);
	}

	internal static void OnPurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}

	internal static void OnTransactionsRestored()
	{
		if (transactionsRestoredEvent != null)
			transactionsRestoredEvent();
	}
}
