public class DORMEZOAdsManagerSc
{
	/// <summary>
	/// True once the no-ads product named in the config is owned.
	/// </summary>
	public static bool IsNoAds()
	{
		return DORMEZOInAppBillerSc.GetPurchaseCount(DORMEZOConfig.Instance().GetValue("noAdsItemId", string.Empty)) > 0;
	}
}
