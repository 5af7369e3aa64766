/*
 * A click shows or hides the BasePanel on panelGo, as type selects, and does nothing when no panel
 * is found.
 */
using UnityEngine;

public class ShowHidePanelBtn : MonoBehaviour
{
	public enum enStates{ Show, Hide };

	public GameObject panelGo;
	BasePanel _panelSc;
	
	public enStates type;

	void Start ()
	{
		if(panelGo != null)
			_panelSc = panelGo.GetComponent<BasePanel>();
	}
	
	void OnMouseDown () {
		
		if(_panelSc==null)
			return;
		
		if(type == enStates.Show)
		{
			_panelSc.Show();
		}
		else
		{
			_panelSc.Hide();
		}
	}
}
