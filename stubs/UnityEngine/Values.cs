/*
 * A plain stand-in for the Unity engine, not the engine: the value types and maths that the
 * game's scripts call, with the engine's approximate vector equality.
 */
using System;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
      this.x = x;
      this.y = y;
    }

    public static Vector2 one
    {
      get { return new Vector2(1, 1); }
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    public static bool operator ==(Vector2 a, Vector2 b) { return (Vector3)a == (Vector3)b; }
    public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

    public static float Distance(Vector2 a, Vector2 b)
    {
      return Vector3.Distance(a, b);
    }

    public override bool Equals(object other)
    {
      return other is Vector2 v && x == v.x && y == v.y;
    }

    public override int GetHashCode()
    {
      return HashCode.Combine(x, y);
    }

    /// <summary>
    /// This prints up to two decimals and drops trailing zeros, as (1, 2.5). Unity's vectors print
    /// a fixed count of decimals.
    /// </summary>
    public override string ToString()
    {
      return $"({x:0.##}, {y:0.##})";
    }
  }

  public struct Vector3
  {
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 down { get { return new Vector3(0, -1, 0); } }
    public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }

    public float magnitude
    {
      get { return (float)Math.Sqrt(x * x + y * y + z * z); }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

    // Equal when less than about 1e-5 apart, as in the engine.
    public static bool operator ==(Vector3 a, Vector3 b)
    {
      var d = a - b;
      return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f;
    }

    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

    public static float Distance(Vector3 a, Vector3 b)
    {
      return (a - b).magnitude;
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
      return a + (b - a) * Mathf.Clamp01(t);
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
      var distance = Distance(current, target);
      return distance <= maxDistanceDelta || distance == 0 ? target : current + (target - current) * (maxDistanceDelta / distance);
    }

    public override bool Equals(object other)
    {
      return other is Vector3 v && x == v.x && y == v.y && z == v.z;
    }

    public override int GetHashCode()
    {
      return HashCode.Combine(x, y, z);
    }

    public override string ToString()
    {
      return $"({x:0.##}, {y:0.##}, {z:0.##})";
    }
  }

  public struct Quaternion
  {
    /// <summary>
    /// Unity's identity is the rotation (0, 0, 0, 1). This stub quaternion has no components, so
    /// identity is only the struct's default value.
    /// </summary>
    public static Quaternion identity
    {
      get { return new Quaternion(); }
    }
  }

  public struct Color
  {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public static Color red { get { return new Color(1, 0, 0); } }
    public static Color green { get { return new Color(0, 1, 0); } }
    public static Color blue { get { return new Color(0, 0, 1); } }
    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
    public static Color cyan { get { return new Color(0, 1, 1); } }
    public static Color magenta { get { return new Color(1, 0, 1); } }

    /// <summary>
    /// Unity prints colours with three fixed decimals. This prints up to two and drops trailing
    /// zeros, as RGBA(1, 0, 0, 1).
    /// </summary>
    public override string ToString()
    {
      return $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }
  }

  public static class Mathf
  {
    public static int Abs(int value)
    {
      return Math.Abs(value);
    }

    public static float Clamp01(float value)
    {
      return Math.Clamp(value, 0, 1);
    }

    public static float Lerp(float a, float b, float t)
    {
      return a + (b - a) * Clamp01(t);
    }
  }

  public static class Random
  {
    static System.Random generator = new System.Random();

    // From 0 to 1, both included.
    public static float value
    {
      get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
    }

    public static int Range(int minInclusive, int maxExclusive)
    {
      return generator.Next(minInclusive, maxExclusive);
    }

    public static float Range(float minInclusive, float maxInclusive)
    {
      return minInclusive + (maxInclusive - minInclusive) * value;
    }

    public static void InitState(int seed)
    {
      generator = new System.Random(seed);
    }
  }
}
