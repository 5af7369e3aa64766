/*
 * On release, either shows the no-more-lives panel or loads the game scene with the stored player
 * sprite.
 */
using UnityEngine;

public class PlayAgainBtn : MonoBehaviour {
	
	public GameObject noMoreLivesPanelGo;
	BasePanel _noMoreLivesPanel;
	
	public string buttonValue;

	void Start ()
	{
		// Requires noMoreLivesPanelGo to be assigned and carry a BasePanel.
		_noMoreLivesPanel = noMoreLivesPanelGo.GetComponent<BasePanel>();
	}
		
	void Update () {
	}
	
	void OnMouseUp () {
		// Owning the infinite lives product skips the energy check.
		bool hasInfiniteEneryPack = DORMEZOInAppBillerSc.GetPurchaseCount("com.norsano.catvscake.infinitelives") > 0;

		if (!DORMEZOSingleton<DORMEZOEnergyMng>.Instance.HasEnergy() && !hasInfiniteEneryPack)
		{
			_noMoreLivesPanel.Show();
		}
		else
		{
			OverLaySc.Instance.Show("Loading...", false);
			GameMainBase<GameMain>.playerPrefabName = DORMEZOPlayerPrefsWrapperSc.GetValue("PlayerSprite",buttonValue);
			Application.LoadLevel("InGame");
		}
	}
}
