/*
 * Holds a chest's start time and its remaining seconds; the chest counts as expired once the
 * remaining time reaches zero or below.
 */
using System;

public class ChestState
{
	public DateTime activationTime;
	public float remainingTime;	

	public ChestState(DateTime activationTime, TimeSpan duration)
	{
		this.activationTime = activationTime;
		remainingTime = (float)duration.TotalSeconds;
	}

	public float GetRemainingTime()
	{
		return remainingTime;
	}

	public void SetRemainingTime(float time)
	{
		remainingTime = time;
	}

	public bool isExpired
	{
		get
		{
			return remainingTime <= 0f;
		}
	}
}
