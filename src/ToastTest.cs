/*
 * Shows an Android toast reading TESTING when this object's collider is clicked and released; on
 * other platforms only a log line is written.
 */
using UnityEngine;

public class ToastTest : MonoBehaviour {
    void Start() {
    }

    private void CreatingAToast() {
        Debug.Log("Toast test");
        if (Application.platform == RuntimePlatform.Android) {
            AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var toastClass = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            Debug.Log("Calling the toast");
            // Duration 0 is Toast.LENGTH_SHORT; makeText only builds the toast, so show must be
            // called on it.
            toastClass.CallStatic<AndroidJavaObject>("makeText", currentActivity, "TESTING", 0).Call("show");
        }
    }

    /// <summary>
    /// Unity calls this only when the press and release both land on this object's collider.
    /// </summary>
    void OnMouseUpAsButton() {
        CreatingAToast();
    }
}
