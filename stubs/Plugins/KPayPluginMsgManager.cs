// Stands in for KPayPluginMsgManager: the events by which au billing reports back. KPayPlugin raises them for its
// answers; only a test may raise a payment success, through RaisePurchaseSucceeded.
using System;

public static class KPayPluginMsgManager
{
	public static event Action<bool> checkKPayExistEvent;
	public static event Action<string> paySuccessfulEvent;
	public static event Action<string> payFailedEvent;

	// for tests only: the carrier reports that productIdentifier was paid
	public static void RaisePurchaseSucceeded(string productIdentifier)
	{
		if (paySuccessfulEvent != null)
			paySuccessfulEvent(productIdentifier);
	}

	internal static void OnCheckKPayExist(bool exists)
	{
		if (checkKPayExistEvent != null)
			checkKPayExistEvent(exists);
	}

	internal static void OnPayFailed(string error)
	{
		if (payFailedEvent != null)
			payFailedEvent(error);
	}
}
