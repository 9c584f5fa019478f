// Stands in for KPayPluginMsgManager: the events by which au billing reports back. KPayPlugin raises them for its
// answers; nothing raises a payment success.
using System;

public static class KPayPluginMsgManager
{
	public static event Action<bool> checkKPayExistEvent;
	public static event Action<string> paySuccessfulEvent;
	public static event Action<string> payFailedEvent;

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
