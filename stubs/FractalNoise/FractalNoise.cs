// Stand-in for FractalNoise from the engine's standard assets (the noise behind the project's
// SmoothRandom), which no package registry serves: a hybrid multifractal over 2D Perlin noise.
using System;

/// <summary>
/// Fractal noise made of octaves of gradient (Perlin) noise: each octave's frequency is the
/// previous one's times the lacunarity, and its amplitude falls off as frequency to the power -H.
/// A fractional octave count blends in the last octave partly.
/// </summary>
public class FractalNoise
{
    const int Seed = 0x5EED1234;

    readonly Perlin noise = new Perlin(Seed);
    readonly float lacunarity;
    readonly float octaves;
    readonly float[] exponents;

    public FractalNoise(float inH, float inLacunarity, float inOctaves)
    {
        if (float.IsNaN(inH) || float.IsInfinity(inH))
        {
            throw new ArgumentOutOfRangeException("inH", inH, "H must be a finite number.");
        }
        if (!(inLacunarity > 0f) || float.IsInfinity(inLacunarity))
        {
            throw new ArgumentOutOfRangeException("inLacunarity", inLacunarity, "The lacunarity must be a positive finite number.");
        }
        if (!(inOctaves >= 1f) || inOctaves > 64f)
        {
            throw new ArgumentOutOfRangeException("inOctaves", inOctaves, "The octave count must be from 1 to 64.");
        }

        lacunarity = inLacunarity;
        octaves = inOctaves;

        exponents = new float[(int)inOctaves + 1];
        double frequency = 1.0;
        for (int i = 0; i < exponents.Length; i++)
        {
            exponents[i] = (float)Math.Pow(frequency, -inH);
            frequency *= inLacunarity;
        }
    }

    /// <summary>
    /// Hybrid multifractal: each octave's signal (noise plus offset, scaled by its amplitude) is
    /// weighted by the running product of the signals before it, so rough detail gathers where
    /// the value is already high and smooth areas stay smooth.
    /// </summary>
    public float HybridMultifractal(float x, float y, float offset)
    {
        float result = (noise.Noise(x, y) + offset) * exponents[0];
        float weight = result;
        x *= lacunarity;
        y *= lacunarity;

        int whole = (int)octaves;
        int i;
        for (i = 1; weight > 0.001f && i < whole; i++)
        {
            if (weight > 1f)
            {
                weight = 1f;
            }
            float signal = (noise.Noise(x, y) + offset) * exponents[i];
            result += weight * signal;
            weight *= signal;
            x *= lacunarity;
            y *= lacunarity;
        }

        float remainder = octaves - whole;
        if (remainder > 0f)
        {
            result += remainder * noise.Noise(x, y) * exponents[i];
        }
        return result;
    }

    /// <summary>
    /// 2D gradient noise: a pseudo-random unit gradient at each lattice point, the dot products
    /// with the offsets to the four corners, blended with the quintic fade. Zero on the lattice,
    /// within about [-1, 1] elsewhere.
    /// </summary>
    class Perlin
    {
        const int Size = 256;

        readonly int[] permutation = new int[Size * 2];
        readonly float[] gradientX = new float[Size];
        readonly float[] gradientY = new float[Size];

        public Perlin(int seed)
        {
            uint state = (uint)seed;
            for (int i = 0; i < Size; i++)
            {
                permutation[i] = i;
                double angle = NextUnit(ref state) * 2.0 * Math.PI;
                gradientX[i] = (float)Math.Cos(angle);
                gradientY[i] = (float)Math.Sin(angle);
            }
            for (int i = Size - 1; i > 0; i--)
            {
                int j = (int)(NextUnit(ref state) * (i + 1));
                int swap = permutation[i];
                permutation[i] = permutation[j];
                permutation[j] = swap;
            }
            for (int i = 0; i < Size; i++)
            {
                permutation[Size + i] = permutation[i];
            }
        }

        public float Noise(float x, float y)
        {
            double fx = Math.Floor(x);
            double fy = Math.Floor(y);
            int ix = (int)((long)fx & (Size - 1));
            int iy = (int)((long)fy & (Size - 1));
            float dx = (float)(x - fx);
            float dy = (float)(y - fy);

            float n00 = Corner(ix, iy, dx, dy);
            float n10 = Corner(ix + 1, iy, dx - 1f, dy);
            float n01 = Corner(ix, iy + 1, dx, dy - 1f);
            float n11 = Corner(ix + 1, iy + 1, dx - 1f, dy - 1f);

            float u = Fade(dx);
            float v = Fade(dy);
            float a = n00 + u * (n10 - n00);
            float b = n01 + u * (n11 - n01);
            // The largest 2D value is about 0.707; scale to about [-1, 1].
            return (a + v * (b - a)) * 1.41421356f;
        }

        float Corner(int ix, int iy, float dx, float dy)
        {
            int g = permutation[permutation[ix] + iy];
            return gradientX[g] * dx + gradientY[g] * dy;
        }

        static float Fade(float t)
        {
            return t * t * t * (t * (t * 6f - 15f) + 10f);
        }

        // xorshift32: a fixed sequence, so the noise is the same on every run.
        static double NextUnit(ref uint state)
        {
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;
            return state / 4294967296.0;
        }
    }
}
