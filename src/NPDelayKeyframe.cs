/*
 * Waits Delay real seconds, timed with realtimeSinceStartup from Start, so the game's time scale
 * has no effect.
 */
using UnityEngine;

public class NPDelayKeyframe : IAnimateKeyFrame
{
	public int Id;
	public float Delay;

	private float elapsed;
	protected float startTime;

	public NPDelayKeyframe(int id, float delay)
	{
		this.Id = id;
		this.Delay = delay;
	}

	public bool Update()
	{
		this.elapsed = Time.realtimeSinceStartup - this.startTime;

		// A Delay of zero or less ends on the first Update.
		return (this.elapsed < this.Delay);
	}

	public void Start()
	{
		this.startTime = Time.realtimeSinceStartup;
		this.elapsed = 0;
	}

	public void Stop()
	{
	}

	public int GetId()
	{
		return this.Id;
	}

}
