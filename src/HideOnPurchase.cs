/*
 * Hides the sibling NoMoreLivesPanel once a product that removes it is owned. CheckPurchaseState
 * runs on enable, when the biller is ready, after any purchase success or failure, and repeatedly
 * after focus returns. It hides on any single id in hideOnIds, or on all ids in hideOnAllIds.
 */
using UnityEngine;
using System.Collections;

public class HideOnPurchase : MonoBehaviour
{
	public string[] hideOnIds;
	public string[] hideOnAllIds;

	NoMoreLivesPanel _panelSc;

	void Start()
	{
		_panelSc = GetComponent<NoMoreLivesPanel>();
	}

	void OnEnable()
	{
		CheckPurchaseState();

		DORMEZOInAppBillerSc.onPurchasedEvent += OnPurchased;
		DORMEZOInAppBillerSc.onPurchasedFailedEvent += OnPurchased;
		DORMEZOInAppBillerSc.onBillerReadyEvent += OnBillerReady;
	}

	void OnDisable()
	{
		DORMEZOInAppBillerSc.onPurchasedEvent -= OnPurchased;
		DORMEZOInAppBillerSc.onPurchasedFailedEvent -= OnPurchased;
		DORMEZOInAppBillerSc.onBillerReadyEvent -= OnBillerReady;
	}

	private void CheckPurchaseState ()
	{
		Debug.Log("NoLivesPanel check on purchase !!!=========================");
		
		int purchaseCount = 0;
		// Stops at the first id with a nonzero count.
		for(int i=0; (i<hideOnIds.Length) && (purchaseCount == 0); i++)
			purchaseCount = DORMEZOInAppBillerSc.GetPurchaseCount(hideOnIds[i]);		
		
		if(purchaseCount == 0)
		{
			int allPurchaseCount = 0;
			for(int i=0; (i<hideOnAllIds.Length) && (purchaseCount < hideOnAllIds.Length); i++)
				allPurchaseCount += DORMEZOInAppBillerSc.GetPurchaseCount(hideOnAllIds[i]);		
		
			// Needs a positive sum equal to the id count, e.g. three ids each bought once give 3
			// == 3.
			if((allPurchaseCount>0) && (allPurchaseCount == hideOnAllIds.Length))
				purchaseCount = 1;
		}
		
		if ((purchaseCount > 0) && transform.gameObject && null != _panelSc)
		{
			Debug.Log("NoLivesPanel hide on purchase !!!=========================");
			_panelSc.Hide();
		}
	}

	void OnBillerReady(UnibillState state)
	{
		CheckPurchaseState();
	}	
    void OnPurchased(string purchasedItemId)
    {
        // Unity's overloaded null check skips the call once this component is destroyed.
        if (this != null)
        {
            CheckPurchaseState();
        }
    }

	void OnApplicationFocus(bool focusStatus)
	{
		StartCoroutine(checkPurchaseStateCoro());
	}

	IEnumerator checkPurchaseStateCoro()
	{
		// Checks five times, two seconds apart, about ten seconds in all.
		for(int i=0; i<5; i++)
		{
			CheckPurchaseState();
			yield return new WaitForSeconds(2);			
		}
	}
}
