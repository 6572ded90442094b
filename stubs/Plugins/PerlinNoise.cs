// Stands in for PerlinNoise (a third-party noise asset): seeded gradient (Perlin) noise in 2 and 3 dimensions, summed over octaves. One octave lies in about -1..1.
using System;

public class PerlinNoise
{
	const int B = 256;

	// The seed's shuffle of 0..255, repeated once so lookups need no wrapping.
	readonly int[] perm = new int[B + B];

	public PerlinNoise(int seed)
	{
		for (int i = 0; i < B; i++)
			perm[i] = i;
		// splitmix64 from the seed: the same seed always gives the same shuffle.
		ulong state = (ulong)(uint)seed * 0x9E3779B97F4A7C15UL + 0x632BE59BD9B4E019UL;
		for (int i = B - 1; i > 0; i--)
		{
			state += 0x9E3779B97F4A7C15UL;
			ulong z = state;
			z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
			z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
			z ^= z >> 31;
			int j = (int)(z % (ulong)(i + 1));
			int t = perm[i];
			perm[i] = perm[j];
			perm[j] = t;
		}
		for (int i = 0; i < B; i++)
			perm[B + i] = perm[i];
	}

	// frq is the size of the first octave's features in world units (a point moves by x / frq in
	// noise space); each further octave has twice the frequency and half the amplitude.
	public float FractalNoise2D(float x, float y, int octNum, float frq, float amp)
	{
		double f = 1.0 / frq, a = amp, sum = 0.0;
		for (int i = 0; i < octNum; i++)
		{
			sum += Noise2D(x * f, y * f) * a;
			f *= 2.0;
			a *= 0.5;
		}
		return (float)sum;
	}

	public float FractalNoise3D(float x, float y, float z, int octNum, float frq, float amp)
	{
		double f = 1.0 / frq, a = amp, sum = 0.0;
		for (int i = 0; i < octNum; i++)
		{
			sum += Noise3D(x * f, y * f, z * f) * a;
			f *= 2.0;
			a *= 0.5;
		}
		return (float)sum;
	}

	// One octave, 0 at every whole-number point. The 2D sum peaks at sqrt(2)/2 with unit gradients,
	// so it is scaled by sqrt(2) to span about -1..1 like the 3D one.
	public float Noise2D(double x, double y)
	{
		double fx = Math.Floor(x), fy = Math.Floor(y);
		int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255);
		x -= fx;
		y -= fy;
		double u = fade(x), v = fade(y);
		int a = perm[xi] + yi, b = perm[xi + 1] + yi;
		double n = lerp(v,
			lerp(u, grad2(perm[a], x, y), grad2(perm[b], x - 1, y)),
			lerp(u, grad2(perm[a + 1], x, y - 1), grad2(perm[b + 1], x - 1, y - 1)));
		return (float)(n * 1.4142135623730951);
	}

	public float Noise3D(double x, double y, double z)
	{
		double fx = Math.Floor(x), fy = Math.Floor(y), fz = Math.Floor(z);
		int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255), zi = (int)((long)fz & 255);
		x -= fx;
		y -= fy;
		z -= fz;
		double u = fade(x), v = fade(y), w = fade(z);
		int a = perm[xi] + yi, aa = perm[a] + zi, ab = perm[a + 1] + zi;
		int b = perm[xi + 1] + yi, ba = perm[b] + zi, bb = perm[b + 1] + zi;
		double n = lerp(w,
			lerp(v,
				lerp(u, grad3(perm[aa], x, y, z), grad3(perm[ba], x - 1, y, z)),
				lerp(u, grad3(perm[ab], x, y - 1, z), grad3(perm[bb], x - 1, y - 1, z))),
			lerp(v,
				lerp(u, grad3(perm[aa + 1], x, y, z - 1), grad3(perm[ba + 1], x - 1, y, z - 1)),
				lerp(u, grad3(perm[ab + 1], x, y - 1, z - 1), grad3(perm[bb + 1], x - 1, y - 1, z - 1))));
		return (float)n;
	}

	static double fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }

	static double lerp(double t, double a, double b) { return a + t * (b - a); }

	// Eight directions: the four axes and the four diagonals (unit length).
	static double grad2(int hash, double x, double y)
	{
		const double d = 0.70710678118654752;
		switch (hash & 7)
		{
			case 0: return x;
			case 1: return -x;
			case 2: return y;
			case 3: return -y;
			case 4: return (x + y) * d;
			case 5: return (-x + y) * d;
			case 6: return (x - y) * d;
			default: return (-x - y) * d;
		}
	}

	// Perlin's twelve cube-edge directions (four repeated to make sixteen).
	static double grad3(int hash, double x, double y, double z)
	{
		int h = hash & 15;
		double u = h < 8 ? x : y;
		double v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
}
