/*
 * Panel that tweens from its start position to toPos when shown, and back when hidden.
 */
using UnityEngine;

public class SlidingPanel : BasePanel
{
	public Vector3 toPos;
	Vector3 _originalPos;
	
	protected override void OnStart()
	{
		base.OnStart();
		
		// Starts inactive; the current position becomes the return target.
		gameObject.SetActive(false);
		
		_originalPos = transform.position;
		// Z is kept, so the tween moves only in x and y.
		toPos.z = transform.position.z;	
	}
	
	protected override void OnShow()
	{
		gameObject.SetActive(true);
		LeanTween.move(gameObject,toPos,1.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(OnShowComplete);
	}
	protected override void OnHide()
	{
		LeanTween.move(gameObject,_originalPos,1f).setEase(LeanTweenType.easeOutCubic).setOnComplete(OnHideComplete);
	}

	protected override void OnHideComplete()
	{
		base.OnHideComplete();
		gameObject.SetActive(false);
	}	
}
