/*
 * Base for UI panels: Show and Hide set the optional backdrop, then run virtual hooks that
 * complete at once unless a subclass delays them.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour
{
	public GameObject bg;

	void Start()
	{
		OnStart();
		if(bg!=null)
			bg.SetActive(false);
	}

	protected virtual void OnStart(){}
	
	public void Show()
	{
		Debug.Log(name+".Show");
		if(bg!=null)
			bg.SetActive(true);
		gameObject.SetActive(true);
		OnShow();
	}
	
	protected virtual void OnShow()
	{
		OnShowComplete();
	}

	protected virtual void OnShowComplete()
	{
	}
	
	public void Hide()
	{
		Debug.Log(name+".Hide");
		if(bg!=null)
			bg.SetActive(false);
		OnHide ();
	}
	
	protected virtual void OnHide()
	{
		OnHideComplete();
	}

	protected virtual void OnHideComplete()
	{
		// The panel is deactivated only here, after any delayed OnHide finishes.
		gameObject.SetActive(false);
	}
}
