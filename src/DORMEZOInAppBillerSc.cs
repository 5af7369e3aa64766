/*
 * Passes the billing library's purchase-complete, purchase-failed and ready events straight
 * through: adding or removing a handler here adds or removes it on the library's own event, so
 * this class holds no handlers or counts.
 */
using System;

/// <summary>
/// Purchase counts and events, relayed from the billing service.
/// </summary>
public class DORMEZOInAppBillerSc
{
	public static event Action<string> onPurchasedEvent
	{
		add { Unibiller.onPurchaseComplete += value; }
		remove { Unibiller.onPurchaseComplete -= value; }
	}

	public static event Action<string> onPurchasedFailedEvent
	{
		add { Unibiller.onPurchaseFailed += value; }
		remove { Unibiller.onPurchaseFailed -= value; }
	}

	public static event Action<UnibillState> onBillerReadyEvent
	{
		add { Unibiller.onBillerReady += value; }
		remove { Unibiller.onBillerReady -= value; }
	}

	public static int GetPurchaseCount(string productId)
	{
		return Unibiller.GetPurchaseCount(productId);
	}
}
