// Stand-in for UnityEngine's Rect (the engine cannot be had here).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        float m_X, m_Y, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }
        public Rect(Vector2 position, Vector2 size) { m_X = position.x; m_Y = position.y; m_Width = size.x; m_Height = size.y; }
        public Rect(Rect source) { m_X = source.m_X; m_Y = source.m_Y; m_Width = source.m_Width; m_Height = source.m_Height; }

        public static Rect zero => new Rect(0f, 0f, 0f, 0f);
        public void Set(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }

        public float x { get => m_X; set => m_X = value; }
        public float y { get => m_Y; set => m_Y = value; }
        public float width { get => m_Width; set => m_Width = value; }
        public float height { get => m_Height; set => m_Height = value; }
        public Vector2 position { get => new Vector2(m_X, m_Y); set { m_X = value.x; m_Y = value.y; } }
        public Vector2 size { get => new Vector2(m_Width, m_Height); set { m_Width = value.x; m_Height = value.y; } }
        public Vector2 center
        {
            get => new Vector2(m_X + m_Width / 2f, m_Y + m_Height / 2f);
            set { m_X = value.x - m_Width / 2f; m_Y = value.y - m_Height / 2f; }
        }
        public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
        public Vector2 max { get => new Vector2(xMax, yMax); set { xMax = value.x; yMax = value.y; } }
        /// <summary>
        /// Unity returns plain x here and x + width from xMax; this stub orders the two edges, so a
        /// rect with negative width or height acts as if inverted rects were always allowed.
        /// </summary>
        public float xMin { get => Mathf.Min(m_X, m_X + m_Width); set { float old = xMax; m_X = value; m_Width = old - m_X; } }
        public float yMin { get => Mathf.Min(m_Y, m_Y + m_Height); set { float old = yMax; m_Y = value; m_Height = old - m_Y; } }
        public float xMax { get => Mathf.Max(m_X, m_X + m_Width); set => m_Width = value - m_X; }
        public float yMax { get => Mathf.Max(m_Y, m_Y + m_Height); set => m_Height = value - m_Y; }

        public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        public bool Contains(Vector3 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        /// <summary>
        /// allowInverse is ignored here and in Overlaps below; because the edges above are already
        /// ordered, an inverted rect is always accepted, which Unity does only when the flag is
        /// true.
        /// </summary>
        public bool Contains(Vector3 point, bool allowInverse) => Contains(point);

        public bool Overlaps(Rect other) => other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
        public bool Overlaps(Rect other, bool allowInverse) => Overlaps(other);

        public static bool operator ==(Rect a, Rect b) => a.m_X == b.m_X && a.m_Y == b.m_Y && a.m_Width == b.m_Width && a.m_Height == b.m_Height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public bool Equals(Rect other) => m_X.Equals(other.m_X) && m_Y.Equals(other.m_Y) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(m_X, m_Y, m_Width, m_Height);
        public override string ToString()
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(x:" + m_X.ToString("F2", c) + ", y:" + m_Y.ToString("F2", c) + ", width:" + m_Width.ToString("F2", c) + ", height:" + m_Height.ToString("F2", c) + ")";
        }
    }
}
