/*
 * Retry button. Start caches an interstitial for its location. A click swaps the game over panel
 * for the no-more-lives panel when energy is out and no unlimited-lives purchase is counted.
 * Otherwise it lets the interstitial manager show an ad if needed and reloads the InGame scene.
 */
using UnityEngine;

public class RetryBtn : MonoBehaviour
{
  private const string INTERSTITIAL_LOCATION = "preLevel1";
  public GameObject noMoreLivesPanelGo;
  private BasePanel _noMoreLivesPanel;
  public GameObject gameOverContainerGo;
  private BasePanel _gameOverContainer;

	// Use this for initialization
	void Start ()
  {
    _noMoreLivesPanel = noMoreLivesPanelGo.GetComponent<BasePanel>();
    _gameOverContainer = gameOverContainerGo.GetComponent<BasePanel>();

    DORMEZOChartBoostSc.CacheInterstitial(INTERSTITIAL_LOCATION);
	}

  void OnMouseUpAsButton()
  {
    bool hasUnlimitedLivesPurchase = DORMEZOInAppBillerSc.GetPurchaseCount("com.norsano.catvscake.infinitelives") > 0;

    if (!DORMEZOSingleton<DORMEZOEnergyMng>.Instance.HasEnergy() && !hasUnlimitedLivesPurchase )
    {
      _gameOverContainer.Hide();
      _noMoreLivesPanel.Show();
    }
    else
    {
      DORMEZOSingleton<DORMEZOInterstitialRatioMng>.Instance.ShowInterstitialIfNeeded(INTERSTITIAL_LOCATION);

      Application.LoadLevel("InGame");
    }
      
  }

}
