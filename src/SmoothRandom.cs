/*
 * Builds smooth pseudo-random values from one shared FractalNoise, created on first use and
 * sampled along game time scaled by speed.
 */
using UnityEngine;

public class SmoothRandom
{
	private static FractalNoise s_Noise;

	public static Vector3 GetVector3(float speed)
	{
		float num = Time.time * 0.01f * speed;
		// Each axis samples the noise at a different offset, so the three components vary
		// separately.
		return new Vector3(Get().HybridMultifractal(num, 15.73f, 0.58f), Get().HybridMultifractal(num, 63.94f, 0.58f), Get().HybridMultifractal(num, 0.2f, 0.58f));
	}

	public static float Get(float speed)
	{
		float num = Time.time * 0.01f * speed;
		// The extra factor of 0.01 makes this value change 100 times slower than GetVector3 at the
		// same speed.
		return Get().HybridMultifractal(num * 0.01f, 15.7f, 0.65f);
	}

	private static FractalNoise Get()
	{
		if (s_Noise == null)
		{
			s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
		}
		return s_Noise;
	}
}
