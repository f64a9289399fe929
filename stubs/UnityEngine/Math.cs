// Stand-in for the Unity engine's value types and static helpers: only what the mod and the stand-ins use.
namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => default;
    public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = Distance(current, target);
        return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
    }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public static class Mathf
{
    public static int Clamp(int value, int min, int max) => System.Math.Clamp(value, min, max);
}

public static class Time
{
    /// <summary>
    /// These are writable fields here, advanced by World.Step; in Unity, Time.time and
    /// Time.deltaTime are read-only properties set by the engine.
    /// </summary>
    public static float time;
    public static float deltaTime;
}

public static class Random
{
    private static readonly System.Random s_random = new();

    public static Vector2 insideUnitCircle
    {
        get
        {
            double angle = s_random.NextDouble() * 2 * System.Math.PI, radius = System.Math.Sqrt(s_random.NextDouble());
            return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
        }
    }
}
