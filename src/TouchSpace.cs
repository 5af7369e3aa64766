/*
 * Raises static OnPress when the left button goes down over this object's 2D collider, and
 * OnRelease on any left button release.
 */
using UnityEngine;

public  class TouchSpace : MonoBehaviour {
    public delegate void ClickAction();
    public static event ClickAction OnPress;
    public static event ClickAction OnRelease;

    private bool isHitCollider()
    {
        // Uses the main camera to map the mouse to world space for the overlap test.
        Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        var hit = Physics2D.OverlapPoint(v);
        if (hit == null)
            return false;
        return (hit == collider2D);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!isHitCollider())
                return;
			if(OnPress != null)
	            OnPress();
        }
        if (Input.GetMouseButtonUp(0))
        {
			if(OnRelease != null)
	            OnRelease();
        }
    }
}
