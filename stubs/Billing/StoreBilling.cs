// Stand-in for the app store's billing service: every purchase is refused unless a test sets answerPaid.
using System;

public static class StoreBilling
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	public static bool answerPaid;

	public static void purchaseProduct(string productId)
	{
		Console.Out.WriteLine("[store] purchase " + productId);
		if (answerPaid)
		{
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId);
		}
		else
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent("payment refused");
		}
	}
}
