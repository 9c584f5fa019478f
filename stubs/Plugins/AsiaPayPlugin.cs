// Stands in for AsiaPayPlugin (AsiaPay billing, Android). The game itself takes the service as supported after
// init; every payment answers at once through AsiaPayPluginMsgManager's events: failed (not paid).
public static class AsiaPayPlugin
{
	public static void init(string gameIdentifier)
	{
	}

	public static void pay(string productIdentifier)
	{
		AsiaPayPluginMsgManager.OnPurchaseFailed("not paid");
	}
}
