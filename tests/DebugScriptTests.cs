/*
 * Checks three debug scripts by adding each one to a bare object, then reading the captured log or
 * counting event calls.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The debug scripts: Testing, ToastTest and TouchSpace.
/// </summary>
public class DebugScriptTests : GameTest
{
	static GameObject Touchable(string name)
	{
		GameObject go = new GameObject(name);
		// The 20 by 20 collider gives click commands aimed at the object's name something to hit.
		go.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
		return go;
	}

	[Fact]
	public void TestingLogsTheRemoteConfigReads()
	{
		new GameObject("Testing").AddComponent<Testing>();
		Frames(1);
		foreach (string line in new[] { "int1:1", "float1:1.5", "array1 wrong:19", "array1:System.Collections.Generic.List`1[System.Object]", "array1 wrong:System.Collections.Generic.Dictionary`2" })
			Assert.Contains(line, log.ToString());
	}

	[Fact]
	public void ToastTestAsksForAToastOnAndroidOnly()
	{
		Touchable("Toast").AddComponent<ToastTest>();
		Run("click Toast");
		// On the default LinuxPlayer platform the click asks for no toast.
		Assert.Equal(0, Count("makeText"));
		Host.platform = RuntimePlatform.Android;
		Run("click Toast");
		Assert.Contains("AndroidJava android.widget.Toast.makeText(", log.ToString());
		Assert.Contains("AndroidJava android.widget.Toast.makeText().show()", log.ToString());
	}

	[Fact]
	public void TouchSpaceRaisesPressOnItsColliderAndReleaseAnywhere()
	{
		new GameObject("Camera").AddComponent<Camera>();
		Touchable("Space").AddComponent<TouchSpace>();
		int presses = 0, releases = 0;
		TouchSpace.ClickAction press = () => presses++, release = () => releases++;
		TouchSpace.OnPress += press;
		TouchSpace.OnRelease += release;
		try
		{
			// A tap off the collider raises only release, while a click on it raises both.
			Run("tap");
			Assert.Equal(0, presses);
			Assert.Equal(1, releases);
			Run("click Space");
			Assert.Equal(1, presses);
			Assert.Equal(2, releases);
		}
		finally
		{
			// The events are static, so the handlers are removed even when an assertion fails,
			// which keeps them out of later tests.
			TouchSpace.OnPress -= press;
			TouchSpace.OnRelease -= release;
		}
	}
}
