// Stand-in for the engine (Unity is the host and is not rebuilt here): the value types the project's
// code calls, with the engine's text forms.
using System;
using System.Globalization;

namespace UnityEngine
{
    internal static class Fmt
    {
        public static string F(float v, string format = "F2") => v.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Only zero, subtraction and scaling by a float are defined here, while Unity's Vector2 also
    /// offers addition, == and != with a small tolerance, magnitude and normalized, so code using
    /// those members cannot be built against this stub.
    /// </summary>
    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public override string ToString() => "(" + Fmt.F(x) + ", " + Fmt.F(y) + ")";
    }

    [Serializable]
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => "(" + Fmt.F(x) + ", " + Fmt.F(y) + ", " + Fmt.F(z) + ")";
    }

    [Serializable]
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public override string ToString() => "(" + Fmt.F(x) + ", " + Fmt.F(y) + ", " + Fmt.F(z) + ", " + Fmt.F(w) + ")";
    }

    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public override string ToString() => "(" + Fmt.F(x, "F5") + ", " + Fmt.F(y, "F5") + ", " + Fmt.F(z, "F5") + ", " + Fmt.F(w, "F5") + ")";
    }

    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        public override string ToString() => "RGBA(" + Fmt.F(r, "F3") + ", " + Fmt.F(g, "F3") + ", " + Fmt.F(b, "F3") + ", " + Fmt.F(a, "F3") + ")";
    }

    /// <summary>
    /// With no ToString override, a Color32 prints its type name in this stub, whereas Unity prints
    /// it as RGBA with its four byte values.
    /// </summary>
    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    [Serializable]
    public struct Rect
    {
        [SerializeField] private float m_XMin;
        [SerializeField] private float m_YMin;
        [SerializeField] private float m_Width;
        [SerializeField] private float m_Height;

        public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }
        public Rect(Rect source) : this(source.x, source.y, source.width, source.height) { }

        public float x { get => m_XMin; set => m_XMin = value; }
        public float y { get => m_YMin; set => m_YMin = value; }
        public float width { get => m_Width; set => m_Width = value; }
        public float height { get => m_Height; set => m_Height = value; }
        /// <summary>
        /// xMax and yMax are read-only in this stub, whereas in Unity setting either one moves that
        /// edge and changes the width or height to match.
        /// </summary>
        public float xMax => m_XMin + m_Width;
        public float yMax => m_YMin + m_Height;
        public Vector2 center => new Vector2(x + width / 2, y + height / 2);

        public bool Contains(Vector2 point) => point.x >= x && point.x < xMax && point.y >= y && point.y < yMax;

        public override string ToString() => "(x:" + Fmt.F(x) + ", y:" + Fmt.F(y) + ", width:" + Fmt.F(width) + ", height:" + Fmt.F(height) + ")";
    }

    [Serializable]
    public class RectOffset
    {
        /// <summary>
        /// These are plain fields in this stub, whereas in Unity left, right, top and bottom are
        /// properties that read and write native memory.
        /// </summary>
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }

    [Serializable]
    public struct Bounds
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }
        public Vector3 center => m_Center;
        public Vector3 extents => m_Extents;
        public Vector3 size => m_Extents * 2;
        public override string ToString() => "Center: " + m_Center + ", Extents: " + m_Extents;
    }

    [Serializable]
    public struct Ray
    {
        [SerializeField] private Vector3 m_Origin;
        [SerializeField] private Vector3 m_Direction;

        /// <summary>The direction is normalized, as the engine does.</summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            var length = (float) Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            m_Direction = length > 1e-5f ? direction * (1 / length) : new Vector3(0, 0, 0);
        }

        public Vector3 origin => m_Origin;
        public Vector3 direction => m_Direction;
        public override string ToString() => "Origin: " + m_Origin + ", Dir: " + m_Direction;
    }

    [Serializable]
    public struct Ray2D
    {
        [SerializeField] private Vector2 m_Origin;
        [SerializeField] private Vector2 m_Direction;

        /// <summary>The direction is normalized, as the engine does.</summary>
        public Ray2D(Vector2 origin, Vector2 direction)
        {
            m_Origin = origin;
            var length = (float) Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            m_Direction = length > 1e-5f ? direction * (1 / length) : Vector2.zero;
        }

        public Vector2 origin => m_Origin;
        public Vector2 direction => m_Direction;
        public override string ToString() => "Origin: " + m_Origin + ", Dir: " + m_Direction;
    }

    public struct Mathf
    {
        public static float Ceil(float f) => (float) Math.Ceiling(f);
        public static int CeilToInt(float f) => (int) Math.Ceiling(f);
        public static int FloorToInt(float f) => (int) Math.Floor(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}
