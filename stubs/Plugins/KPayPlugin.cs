// Stands in for KPayPlugin (au carrier billing, Android). The service answers at once through
// KPayPluginMsgManager's events: it exists (supported) and every payment fails (not paid).
public static class KPayPlugin
{
	public static void init()
	{
		KPayPluginMsgManager.OnCheckKPayExist(true);
	}

	public static void isKPayExist()
	{
		KPayPluginMsgManager.OnCheckKPayExist(true);
	}

	public static void pay(string productIdentifier)
	{
		KPayPluginMsgManager.OnPayFailed("not paid");
	}
}
