using UnityEngine;

// Smoothed random numbers.
public class SmoothRandom
{
    static FractalNoise s_Noise;

    /// Gets a random vector which is smoothly varied over time.
    public static Vector3 GetVector3(float speed)
    {
        // Depends only on game time and speed, so calls in the same frame return the same vector.
        // Each axis passes a different second argument so they vary apart.
        float x = Time.time * 0.01f * speed;
        return new Vector3(Get().HybridMultifractal(x, 15.73f, 0.58f), Get().HybridMultifractal(x, 63.94f, 0.58f), Get().HybridMultifractal(x, 0.2f, 0.58f));
    }



    /// Gets a random value which is smoothly varied over time.
    public static float Get(float speed)
    {
        float x = Time.time * 0.01f * speed;
        // The extra 0.01 factor makes this vary 100 times slower than GetVector3 at the same
        // speed.
        return Get().HybridMultifractal(x * 0.01f, 15.7f, 0.65f);
    }

    /// <summary>
    /// One noise instance, created on first use, is shared by all callers.
    /// </summary>
    static FractalNoise Get()
    {
        if (s_Noise == null)
            s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
        return s_Noise;
    }
}
