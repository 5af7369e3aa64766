using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared engine stand-in, with the log captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		Host.Clear();
		Console.SetOut(TextWriter.Synchronized(log));
	}

	public void Dispose()
	{
		Host.Clear();
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
	}

	/// <summary>Starts as the example does, on the platform given, up to the main menu.</summary>
	protected static void StartGame(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Host.platform = platform;
		Scenes.Add();
		Application.LoadLevel(0);
		Frames(10);
	}

	protected static void Run(params string[] commands)
	{
		foreach(string command in commands)
			Commands.Run(command);
	}

	protected int Count(string text)
	{
		return log.ToString().Split(text).Length - 1;
	}

	protected static void Frames(int count)
	{
		for(int i = 0; i < count; i++)
			Host.Frame();
	}

	/// <summary>Runs frames until the task completes, as work queued for the main thread needs.</summary>
	protected static T Wait<T>(Task<T> task)
	{
		for(int i = 0; i < 500 && !task.IsCompleted; i++)
		{
			Host.Frame();
			Thread.Sleep(2);
		}
		Assert.True(task.IsCompleted, "the task did not complete");
		return task.Result;
	}
}
