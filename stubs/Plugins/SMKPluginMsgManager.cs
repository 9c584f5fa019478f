// Stands in for SMKPluginMsgManager: the events by which SoftBank Mobile billing reports back. SMKPlugin raises
// them for its answers; nothing reports a payment.
using System;

public static class SMKPluginMsgManager
{
	public static event Action<bool> checkSMKExistDelegateEvent;
	public static event Action<string> payFailedDelegateEvent;
	public static event Action<SMKPlugin.FrontPayResult> paySucceededDelegateEvent;
	public static event Action<string, string, string, int> validatePaidDelegateEvent;
	public static event Action<string> duplicatePaidDelegateEvent;

	internal static void OnCheckSMKExist(bool exists)
	{
		if (checkSMKExistDelegateEvent != null)
			checkSMKExistDelegateEvent(exists);
	}

	internal static void OnPayFailed(string error)
	{
		if (payFailedDelegateEvent != null)
			payFailedDelegateEvent(error);
	}

	internal static void OnValidatePaid(string productIdentifier, string orderNo, string transNo)
	{
		if (validatePaidDelegateEvent != null)
			validatePaidDelegateEvent(productIdentifier, orderNo, transNo, 0);
	}
}
