// Stands in for SMKPlugin (SoftBank Mobile carrier billing, Android). The service answers at once through
// SMKPluginMsgManager's events: it exists (supported), every payment fails (not paid), a validation answers
// not paid.
public static class SMKPlugin
{
	public class FrontPayResult
	{
		public string orderNo;
		public string transNo;
		public string productIdentifier;
	}

	public static void init(string gameName, string senderId)
	{
		SMKPluginMsgManager.OnCheckSMKExist(true);
	}

	public static void checkSMKExist()
	{
		SMKPluginMsgManager.OnCheckSMKExist(true);
	}

	public static void pay(string productIdentifier)
	{
		SMKPluginMsgManager.OnPayFailed("not paid");
	}

	public static void validatePaid(string orderNo, string transNo, string productIdentifier)
	{
		SMKPluginMsgManager.OnValidatePaid(productIdentifier, orderNo, transNo);
	}
}
