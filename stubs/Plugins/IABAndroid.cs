// Stands in for prime31's IABAndroid (Google Play in-app billing, Android). The billing service answers at once
// through IABAndroidManager's events: it is reachable (supported), every purchase fails (not paid), a restore
// restores nothing and finishes.
public static class IABAndroid
{
	public static void init(string publicKey)
	{
		IABAndroidManager.OnBillingSupported(true);
	}

	public static void startCheckBillingAvailableRequest()
	{
		IABAndroidManager.OnBillingSupported(true);
	}

	public static void purchaseProduct(string productId)
	{
		IABAndroidManager.OnPurchaseFailed("not paid");
	}

	public static void restoreTransactions()
	{
		IABAndroidManager.OnTransactionsRestored();
	}

	public static void stopBillingService()
	{
	}
}
