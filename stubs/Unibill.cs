// Stand-in for the Unibill billing service, not the service: every product answers unpaid. Only a
// test's own call sets a purchase count.
using System;
using System.Collections.Generic;

public enum UnibillState { SUCCESS }

public static class Unibiller
{
	static readonly Dictionary<string, int> _counts = new Dictionary<string, int>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<string> onPurchaseComplete;
	public static event Action<string> onPurchaseFailed;

	public static int GetPurchaseCount(string productId)
	{
		int count;
		return _counts.TryGetValue(productId, out count) ? count : 0;
	}

	/// <summary>For tests only: sets the count and reports the purchase.</summary>
	public static void SetPurchaseCount(string productId, int count)
	{
		_counts[productId] = count;
		if (onPurchaseComplete != null)
			onPurchaseComplete(productId);
	}
}
