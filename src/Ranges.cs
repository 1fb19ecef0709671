using UnityEngine;

[System.Serializable]
public class RangeFloat
{
    public float min;
    public float max;

    /// <summary>
    /// Gets a random number between min and max.
    /// </summary>
    /// <returns>Random number between and including min and max.</returns>
    public float GetRandom()
    {
        // Unity's float Random.Range can return min and max themselves.
        return Random.Range(min, max);
    }

    /// <summary>
    /// Checks a float to see if it is within the range.
    /// </summary>
    /// <param name="f">Float to check.</param>
    /// <returns>True if float between min and max.</returns>
    public bool InRange(float f)
    {
        // max is excluded here, although GetRandom can return it.
        return (f >= min && f < max);
    }
}

[System.Serializable]
public class RangeInt
{
    public int min;
    public int max;

    /// <summary>
    /// Gets a random number between min and max.
    /// </summary>
    /// <returns>Random number between and including min and max.</returns>
    public int GetRandom()
    {
        // Unity's int Random.Range excludes max, so this returns min to max - 1. Equal bounds
        // return min.
        return Random.Range(min, max);
    }

    /// <summary>
    /// Checks an int to see if it is within the range.
    /// </summary>
    /// <param name="i">Int to check.</param>
    /// <returns>True if int between min and max.</returns>
    public bool InRange(int i)
    {
        // Same half-open span as the int GetRandom.
        return (i >= min && i < max);
    }
}

[System.Serializable]
public class RangeVector3
{
    public Vector3 min;
    public Vector3 max;

    /// <summary>
    /// Gets a random vector where each component is between min and max.
    /// </summary>
    /// <returns>Random vector where each component is between in min and max.</returns>
    public Vector3 GetRandom()
    {
        return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
    }

    /// <summary>
    /// Checks a vector to see if it is within all components of the min and max range.
    /// </summary>
    /// <param name="v">Vector to check.</param>
    /// <returns>True if vector is within all components of the min and max.</returns>
    public bool InRange(Vector3 v)
    {
        // Half-open per axis, so a GetRandom component equal to max fails this test.
        return MathsHelper.IsWithinAABB(v, min, max);
    }
}
