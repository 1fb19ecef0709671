// Stand-in for the procedural samples: FractalNoise (gradient noise summed over octaves) and the
// LightningBolt effect, an empty renderer component holding its target.
using System;
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
    public Transform target;
}

/// <summary>Gradient noise with a fixed permutation, so the same inputs give the same value in every run.</summary>
public class FractalNoise
{
    readonly int[] m_perm = new int[512];
    readonly float[] m_exponents;
    readonly float m_lacunarity;
    readonly float m_octaves;

    public FractalNoise(float inH, float inLacunarity, float inOctaves)
    {
        m_lacunarity = inLacunarity;
        m_octaves = inOctaves;
        m_exponents = new float[(int)inOctaves + 1];
        float frequency = 1f;
        for (int i = 0; i < m_exponents.Length; ++i)
        {
            m_exponents[i] = (float)Math.Pow(frequency, -inH);
            frequency *= inLacunarity;
        }
        int[] p = new int[256];
        for (int i = 0; i < 256; ++i)
        {
            p[i] = i;
        }
        System.Random shuffle = new System.Random(1234);
        for (int i = 255; i > 0; --i)
        {
            int j = shuffle.Next(i + 1);
            int t = p[i]; p[i] = p[j]; p[j] = t;
        }
        for (int i = 0; i < 512; ++i)
        {
            m_perm[i] = p[i & 255];
        }
    }

    static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

    float Gradient(int hash, float x, float y)
    {
        switch (hash & 7)
        {
            case 0: return x + y;
            case 1: return -x + y;
            case 2: return x - y;
            case 3: return -x - y;
            case 4: return x;
            case 5: return -x;
            case 6: return y;
            default: return -y;
        }
    }

    /// <summary>Smooth noise in about -1..1, zero on every integer lattice point.</summary>
    public float Noise(float x, float y)
    {
        int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
        float xf = x - xi, yf = y - yi;
        xi &= 255;
        yi &= 255;
        float u = Fade(xf), v = Fade(yf);
        int aa = m_perm[m_perm[xi] + yi], ab = m_perm[m_perm[xi] + yi + 1];
        int ba = m_perm[m_perm[xi + 1] + yi], bb = m_perm[m_perm[xi + 1] + yi + 1];
        float x1 = Mathf.Lerp(Gradient(aa, xf, yf), Gradient(ba, xf - 1f, yf), u);
        float x2 = Mathf.Lerp(Gradient(ab, xf, yf - 1f), Gradient(bb, xf - 1f, yf - 1f), u);
        return Mathf.Lerp(x1, x2, v);
    }

    /// <summary>
    /// Octaves of noise where each octave's weight is the running product of the previous signals, so
    /// rough areas stay rough and smooth ones smooth; a fractional octave count adds part of one more.
    /// </summary>
    public float HybridMultifractal(float x, float y, float offset)
    {
        float result = (Noise(x, y) + offset) * m_exponents[0];
        float weight = result;
        x *= m_lacunarity;
        y *= m_lacunarity;
        int i = 1;
        for (; i < (int)m_octaves; ++i)
        {
            weight = Math.Min(weight, 1f);
            float signal = (Noise(x, y) + offset) * m_exponents[i];
            result += weight * signal;
            weight *= signal;
            x *= m_lacunarity;
            y *= m_lacunarity;
        }
        float remainder = m_octaves - (int)m_octaves;
        if (remainder > 0f)
        {
            result += remainder * Noise(x, y) * m_exponents[Math.Min(i, m_exponents.Length - 1)];
        }
        return result;
    }
}
