// Stands in for AsiaPayPluginMsgManager: the events by which AsiaPay billing reports back. AsiaPayPlugin raises
// them for its answers; nothing raises a purchase success.
using System;

public static class AsiaPayPluginMsgManager
{
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void OnPurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}
}
