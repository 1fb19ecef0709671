using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Maths help methods
/// </summary>
public class MathsHelper
{
    /// <summary>
    /// Map values. 
    /// Works with f between sourceStart and sourceEnd which outputs a value between outStart and outEnd.
    /// </summary>
    /// <param name="f">Value to remap</param>
    /// <param name="sourceStart">Source start, cannot exceed source end!</param>
    /// <param name="sourceEnd">Source end, cannot be exceeded by source start!</param>
    /// <param name="outStart">Output start, can be outputted if below output end.</param>
    /// <param name="outEnd">Output end, can be outputted if above output start.</param>
    /// <returns></returns>
    public static float Map(float f, float sourceStart, float sourceEnd, float outStart, float outEnd)
    {
        // Avoid dividing by zero!
        if (sourceEnd != sourceStart)
        {
            // Scale ratio source: 0..1
            float sourceRange = sourceEnd - sourceStart;
            // The ratio leaves 0..1 when f is outside the source range; the clamp below limits the
            // result. Equal source bounds skip all of this and return outEnd whatever f is.
            float valueRatio = (f - sourceStart) / sourceRange;

            // Scale the ratio into the output range
            float outRange = outEnd - outStart;
            // For example, Map(5, 0, 10, 100, 200) gives 150, and Map(15, 0, 10, 100, 200) gives
            // 250, clamped to 200.
            float value = outStart + valueRatio * outRange;

            // Clamp values based on output range
            if (outEnd > outStart)
            {
                if (value > outEnd)
                {
                    value = outEnd;
                }
                else if (value < outStart)
                {
                    value = outStart;
                }
            }
            else
            {
                // Reversed output range, so the clamp bounds swap. For example, Map(15, 0, 10,
                // 200, 100) gives 50, clamped to 100.
                if (value < outEnd)
                {
                    value = outEnd;
                }
                else if (value > outStart)
                {
                    value = outStart;
                }
            }

            // Return the resulting value
            return value;
        }
        else
        {
            // Desired result!
            return outEnd;
        }
    }



    /// <summary>
    /// Find the distance between two vectors in the x and z axes only.
    /// </summary>
    /// <param name="fromPos"></param>
    /// <param name="toPos"></param>
    /// <returns></returns>
    public static float DistanceXZ(Vector3 fromPos, Vector3 toPos)
    {
        Vector2 fromPos2d = new Vector2(fromPos.x, fromPos.z);
        Vector2 toPos2d = new Vector2(toPos.x, toPos.z);
        // Height is ignored. For example, (0,5,0) to (3,-2,4) gives 5.
        return Vector2.Distance(fromPos2d, toPos2d);
    }

    public static bool IsClose(float a, float b, float tolerance)
    {
        float diff = a - b;
        // Inclusive: a difference equal to the tolerance counts as close.
        return Mathf.Abs(diff) <= tolerance;
    }

    /// <summary>
    /// Find out whether the position posA is close enough to posB given the
    /// supplied tolerance. Faster than using vector magnitudes as it avoids a
    /// sqrt and division.
    /// </summary>
    /// <param name="posA"></param>
    /// <param name="posB"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static bool IsClose(Vector3 posA, Vector3 posB, float tolerance)
    {
        Vector3 delta = posA - posB;
        float sqrError = delta.sqrMagnitude;

        // Squares are compared instead of taking a square root. A negative tolerance squares to a
        // positive one, so -2 behaves like 2.
        return sqrError <= (tolerance * tolerance);
    }

    /// <summary>
    /// Find out whether the position posA is close enough to posB on the x and z axes only
    /// given the supplied tolerance. Faster than using vector magnitudes as it avoids a
    /// sqrt and division.
    /// </summary>
    /// <param name="posA"></param>
    /// <param name="posB"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static bool IsCloseXZ(Vector3 posA, Vector3 posB, float tolerance)
    {
        Vector2 posA2D = new Vector2(posA.x, posA.z);
        Vector2 posB2D = new Vector2(posB.x, posB.z);
        Vector2 delta = posA2D - posB2D;
        float sqrError = delta.sqrMagnitude;

        // Same squared test as IsClose, with y dropped.
        return sqrError <= (tolerance * tolerance);
    }

    /// <summary>
    /// Determines whether a value is within a range (i.e. min <= p < max).
    /// </summary>
    /// <param name="p">Position to check</param>
    /// <param name="min">Minimum position</param>
    /// <param name="max">Maximum position</param>
    /// <returns>True if p is within [min, max) otherwise false.</returns>
    public static bool IsWithinRange(float p, float min, float max)
    {
        // Half-open: p equal to max fails. If min >= max, the result is always false.
        return (p >= min && p < max);
    }
    
    /// <summary>
    /// Determines whether a position is within an AABB (i.e. min <= p < max).
    /// </summary>
    /// <param name="pos">Position to check</param>
    /// <param name="aabbMin">AABB minimum position</param>
    /// <param name="aabbMax">AABB maximum position</param>
    /// <returns>True if pos is within [aabbMin, aabbMax) otherwise false.</returns>
    public static bool IsWithinAABB(Vector3 pos, Vector3 aabbMin, Vector3 aabbMax)
    {
        bool withinX = IsWithinRange(pos.x, aabbMin.x, aabbMax.x);
        bool withinY = IsWithinRange(pos.y, aabbMin.y, aabbMax.y);
        bool withinZ = IsWithinRange(pos.z, aabbMin.z, aabbMax.z);
        // Per-axis half-open test, so a point on any max face counts as outside.
        return (withinX && withinY && withinZ);
    }

    /// <summary>
    /// Converts a direction vector into pitch and yaw.
    /// </summary>
    /// <param name="dir">Vector3 direction to convert into pitch/yaw.</param>
    /// <returns>Vector3 containing pitch and yaw. Z value is always 0.</returns>
    public static Vector3 VectorToPitchYaw(Vector3 dir)
    {
        Vector3 vector;
        float horizontalLength = 0.0f;
        // Result is in radians: x is pitch, y is yaw, z stays 0. For example, (1,0,1) gives yaw
        // π/4 and pitch 0, and (0,1,1) gives yaw 0 and pitch π/4.
        Vector3 pitchYaw = Vector3.zero;

        // Work on a copy of the direction
        vector = dir;

        // Azimuth and elevation are calculated in a different way, depending
        // on whether or not the non-vertical component is zero.
        if (Mathf.Abs(vector.x) > Single.Epsilon || Mathf.Abs(vector.z) > Single.Epsilon)
        {
            // Yaw in (-pi,pi] where Sqrt(x.x+z.z) >= 0
            horizontalLength = Mathf.Sqrt(vector.x * vector.x + vector.z * vector.z);

            // Angle between projection of vector onto the horizontal plane and north
            pitchYaw.y = Mathf.Atan2(vector.x, vector.z);
        }

        // Pitch in [-pi/2,pi/2]
        if (Mathf.Abs(vector.y) > Single.Epsilon || Mathf.Abs(horizontalLength) > Single.Epsilon)
        {
            // Angle between vector and horizontal plane
            pitchYaw.x = Mathf.Atan2(vector.y, horizontalLength);
        }

        // A direction with x and z both near zero, straight up or down, keeps yaw 0 and gets a
        // pitch of plus or minus pi/2.
        return pitchYaw;
    }

    /// <summary>
    /// Converts the accelerometer into a Pitch and Yaw
    /// </summary>
    /// <param name="input">Accelerometer</param>
    /// <returns>Resulting vector containing pitch and yaw.</returns>
    public static Vector3 ConvertAccelerometerToPitchYaw(Vector3 input)
    {
        Vector3 output;
        // Both axes are measured against z and negated. Results are in degrees.
        output.x = -ConvertToAngle(input.x, input.z);
        output.y = -ConvertToAngle(input.y, input.z);
        output.z = 0;

        return output;
    }

    /// <summary>
    /// This is a helper function that will convert a given set of data back into 
    /// an appropriate angle.  
    /// </summary>
    /// <param name="f"></param>
    /// <param name="z"></param>
    /// <returns></returns>
    public static float ConvertToAngle(float f, float z)
    {
        // Convert the accelerometer data into an angle.
        float angle = 0.0f;
        // For example, f = 0.5 with z below epsilon takes the linear branch: 0.5 × π/2 ≈
        // 0.785 rad, returned as 45°.
        float halfPI = Mathf.PI / 2.0f;

        // See if the passed in axis (f) is either 'real' or negative.  A zero f takes
        // the negative branch: 180 degrees when z is at least epsilon, otherwise 0.
        if (f > Single.Epsilon)
        {
            if (z < Single.Epsilon)
            {
                angle = f * halfPI;
            }
            else
            {
                if (z < 0.0f)
                {
                    angle = (Mathf.Atan2(z, f)) + halfPI;
                }
                else
                {
                    angle = (Mathf.Atan2(z, f)) + halfPI;
                }
            }
        }
        else if (f < Single.Epsilon)
        {
            if (z < Single.Epsilon)
            {
                angle = f * halfPI;
            }
            else
            {
                angle = (Mathf.Atan2(z, f)) + halfPI;
            }
        }
        else
        {
            // Reached only when f is exactly Single.Epsilon: 180 degrees when z is
            // above epsilon, otherwise 0.
            if (z > Single.Epsilon)
            {
                angle = Mathf.PI;
            }
            else
            {
                angle = 0.0f;
            }
        }

        // Always return the angle in degrees instead of radians.
        return (angle * Mathf.Rad2Deg);
    }

    /// <summary>
    /// Bound order does not matter. The lower bound is included and the upper excluded. Equal
    /// bounds match only x == a. For example, IsBetween(5, 10, 0) is true and IsBetween(10, 10, 0)
    /// is false.
    /// </summary>
    public static bool IsBetween(float x, float a, float b)
    {
        if (a < b)
        {
            return (x >= a && x < b);
        }
        else if (a > b)
        {
            return (x >= b && x < a);
        }
        else
        {
            return x == a;
        }
    }

    /// <summary>
    /// Integer version with the same half-open, order-independent rule.
    /// </summary>
    public static bool IsBetween(int x, int a, int b)
    {
        if (a < b)
        {
            return (x >= a && x < b);
        }
        else if (a > b)
        {
            return (x >= b && x < a);
        }
        else
        {
            return x == a;
        }
    }

    /// <summary>
    /// True only if every component passes its own half-open test.
    /// </summary>
    public static bool IsBetween(Vector3 x, Vector3 a, Vector3 b)
    {
        bool betweenX = IsBetween(x.x, a.x, b.x);
        bool betweenY = IsBetween(x.y, a.y, b.y);
        bool betweenZ = IsBetween(x.z, a.z, b.z);
        return (betweenX && betweenY && betweenZ);
    }

    public static bool IsWithinRect(Vector3 position, Rect rect)
    {
        // The rect's max edges are excluded, and z is ignored.
        return IsBetween(position.x, rect.xMin, rect.xMax) && IsBetween(position.y, rect.yMin, rect.yMax);
    }

    /// <summary>
    /// Rotates about X by pitchR, then about Y by yawR, both in radians. For example, (0,0,1) with
    /// yaw π/2 gives (1,0,0).
    /// </summary>
    public static Vector3 Vector3Rotate(Vector3 vec, float pitchR, float yawR)
    {
        float x = vec.x;
        float y = vec.y;
        float z = vec.z;

        Vector3 rot;
        rot.x = x * Mathf.Cos(yawR) + (y * Mathf.Sin(pitchR) + z * Mathf.Cos(pitchR)) * Mathf.Sin(yawR);
        rot.y = y * Mathf.Cos(pitchR) - z * Mathf.Sin(pitchR);
        rot.z = -x * Mathf.Sin(yawR) + (y * Mathf.Sin(pitchR) + z * Mathf.Cos(pitchR)) * Mathf.Cos(yawR);
        return rot;
    }

    /// <summary>
    /// 2D rotation about origin in the XY plane, counter-clockwise for positive rollR. For example,
    /// (1,0,0) about the zero vector by π/2 gives (0,1,0). z is unchanged.
    /// </summary>
    public static Vector3 Vector3RotateAroundPointXY(Vector3 point, Vector3 origin, float rollR)
    {
        Vector3 rot = point;
        rot.x = (Mathf.Cos(rollR) * (point.x - origin.x)) - (Mathf.Sin(rollR) * (point.y - origin.y)) + origin.x;
        rot.y = (Mathf.Sin(rollR) * (point.x - origin.x)) + (Mathf.Cos(rollR) * (point.y - origin.y)) + origin.y;
        rot.z = point.z;
        return rot;
    }

    /// <summary>
    /// Bounds are inclusive here, unlike the half-open IsWithinAABB.
    /// </summary>
    public static Vector3 ClampVector(Vector3 position, Vector3 aabbMin, Vector3 aabbMax)
    {
        Vector3 newPos;
        newPos.x = Mathf.Clamp(position.x, aabbMin.x, aabbMax.x);
        newPos.y = Mathf.Clamp(position.y, aabbMin.y, aabbMax.y);
        newPos.z = Mathf.Clamp(position.z, aabbMin.z, aabbMax.z);
        return newPos;
    }
}
