using System;
using System.Collections;
using System.Collections.Generic;
using BrataRen.Framework.SceneAttach;
using UnityEngine;

/// <summary>
/// Small helpers: delayed calls in game time, in-place shuffling and Unix timestamps in seconds.
/// </summary>
public static class Util
{
	/// <summary>
	/// Runs action after the given seconds of scaled time, so it waits longer while the game is
	/// slowed and not at all while time is stopped.
	/// </summary>
	public static void DelayedCall(float seconds, Action action)
	{
		SceneAttachment.AttachCoroutine(WaitAndCall(seconds, action));
	}

	static IEnumerator WaitAndCall(float seconds, Action action)
	{
		float elapsed = 0f;
		while (elapsed < seconds)
		{
			yield return null;
			elapsed += Time.deltaTime;
		}
		action();
	}

	public static void Shuffle<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC; a local time is converted to UTC first.
	/// </summary>
	public static long GetTimestampFromDateTime(DateTime dateTime)
	{
		return new DateTimeOffset(dateTime).ToUnixTimeSeconds();
	}

	public static long GetTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
}
