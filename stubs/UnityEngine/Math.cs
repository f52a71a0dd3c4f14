// Plain stand-in for the Unity engine (not the engine), used because the engine cannot run here:
// vectors, quaternions, rectangles, colours, rays and the small maths helpers the scripts call.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2( float x, float y ) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2( 0f, 0f );

        public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
        public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
        public static Vector2 operator *( Vector2 a, float d ) { return new Vector2( a.x * d, a.y * d ); }
        public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }

        public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y );
    }

    // -------------------------------------------------------------------------------------------
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3( 0f, 0f, 0f );
        public static Vector3 one => new Vector3( 1f, 1f, 1f );
        public static Vector3 forward => new Vector3( 0f, 0f, 1f );
        public static Vector3 up => new Vector3( 0f, 1f, 0f );

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt( sqrMagnitude );
        // Too short a vector gives zero.
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Dot( Vector3 a, Vector3 b ) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross( Vector3 a, Vector3 b ) => new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x );

        // Componentwise product and quotient; a zero divisor gives zero.
        internal static Vector3 Scale( Vector3 a, Vector3 b ) => new Vector3( a.x * b.x, a.y * b.y, a.z * b.z );
        internal static Vector3 Unscale( Vector3 a, Vector3 b ) => new Vector3( b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f );

        public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
        public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
        public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
        public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
        public static Vector3 operator *( float d, Vector3 a ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
        public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }
        public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).sqrMagnitude < 1e-10f; }
        public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }

        /// <summary>
        /// Equals uses the same tolerance as ==, unlike Unity, whose Equals compares the components
        /// exactly.
        /// </summary>
        public override bool Equals( object other ) => other is Vector3 && this == (Vector3)other;
        // Rounded so that vectors equal within the tolerance mostly hash alike.
        public override int GetHashCode() => HashCode.Combine( Math.Round( x, 4 ), Math.Round( y, 4 ), Math.Round( z, 4 ) );
        public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z );
    }

    // -------------------------------------------------------------------------------------------
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion( 0f, 0f, 0f, 1f );

        // Rotates z degrees about Z, then x about X, then y about Y.
        public static Quaternion Euler( float x, float y, float z )
        {
            return AxisAngle( new Vector3( 0f, 1f, 0f ), y ) * AxisAngle( new Vector3( 1f, 0f, 0f ), x ) * AxisAngle( new Vector3( 0f, 0f, 1f ), z );
        }

        static Quaternion AxisAngle( Vector3 axis, float degrees )
        {
            double half = degrees * Math.PI / 360.0;
            Vector3 v = axis * (float)Math.Sin( half );
            return new Quaternion( v.x, v.y, v.z, (float)Math.Cos( half ) );
        }

        // The rotation that turns +Z to forward with +Y as near to up as it can be.
        public static Quaternion LookRotation( Vector3 forward )
        {
            Vector3 f = forward.normalized;
            // A zero forward gives identity silently here, whereas Unity returns identity and also
            // logs that the look rotation viewing vector is zero.
            if( f.sqrMagnitude == 0f )
                return identity;
            Vector3 r = Vector3.Cross( Vector3.up, f );
            if( r.sqrMagnitude < 1e-10f )
            {
                // Straight up or down: turn about X only.
                return f.y > 0f ? Euler( -90f, 0f, 0f ) : Euler( 90f, 0f, 0f );
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross( f, r );
            return FromAxes( r, u, f );
        }

        // Quaternion of the rotation matrix whose columns are the given axes.
        static Quaternion FromAxes( Vector3 c0, Vector3 c1, Vector3 c2 )
        {
            float m00 = c0.x, m01 = c1.x, m02 = c2.x;
            float m10 = c0.y, m11 = c1.y, m12 = c2.y;
            float m20 = c0.z, m21 = c1.z, m22 = c2.z;
            float trace = m00 + m11 + m22;
            float s;
            if( trace > 0f )
            {
                s = (float)Math.Sqrt( trace + 1f ) * 2f;
                return new Quaternion( ( m21 - m12 ) / s, ( m02 - m20 ) / s, ( m10 - m01 ) / s, 0.25f * s );
            }
            if( m00 > m11 && m00 > m22 )
            {
                s = (float)Math.Sqrt( 1f + m00 - m11 - m22 ) * 2f;
                return new Quaternion( 0.25f * s, ( m01 + m10 ) / s, ( m02 + m20 ) / s, ( m21 - m12 ) / s );
            }
            if( m11 > m22 )
            {
                s = (float)Math.Sqrt( 1f + m11 - m00 - m22 ) * 2f;
                return new Quaternion( ( m01 + m10 ) / s, 0.25f * s, ( m12 + m21 ) / s, ( m02 - m20 ) / s );
            }
            s = (float)Math.Sqrt( 1f + m22 - m00 - m11 ) * 2f;
            return new Quaternion( ( m02 + m20 ) / s, ( m12 + m21 ) / s, 0.25f * s, ( m10 - m01 ) / s );
        }

        public static Quaternion Inverse( Quaternion q )
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if( n == 0f )
                return identity;
            return new Quaternion( -q.x / n, -q.y / n, -q.z / n, q.w / n );
        }

        public static Quaternion operator *( Quaternion a, Quaternion b )
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
        }

        public static Vector3 operator *( Quaternion q, Vector3 v )
        {
            Vector3 u = new Vector3( q.x, q.y, q.z );
            Vector3 t = 2f * Vector3.Cross( u, v );
            return v + q.w * t + Vector3.Cross( u, t );
        }

        // Degrees in 0..360, in the order Euler takes them.
        public Vector3 eulerAngles
        {
            get
            {
                float m00 = 1f - 2f * ( y * y + z * z );
                float m02 = 2f * ( x * z + w * y );
                float m10 = 2f * ( x * y + w * z );
                float m11 = 1f - 2f * ( x * x + z * z );
                float m12 = 2f * ( y * z - w * x );
                float m20 = 2f * ( x * z - w * y );
                float m22 = 1f - 2f * ( x * x + y * y );
                double cos_x = Math.Sqrt( m02 * m02 + m22 * m22 );
                double ax = Math.Atan2( -m12, cos_x );
                double ay, az;
                if( cos_x > 1e-4 )
                {
                    ay = Math.Atan2( m02, m22 );
                    az = Math.Atan2( m10, m11 );
                }
                else
                {
                    // Looking straight up or down: Y and Z turn about the same axis; Z takes none.
                    ay = Math.Atan2( -m20, m00 );
                    az = 0.0;
                }
                return new Vector3( Degrees360( ax ), Degrees360( ay ), Degrees360( az ) );
            }
        }

        static float Degrees360( double radians )
        {
            double degrees = radians * 180.0 / Math.PI;
            degrees %= 360.0;
            if( degrees < 0.0 )
                degrees += 360.0;
            return degrees >= 359.99995 ? 0f : (float)degrees;
        }

        public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w );
    }

    // -------------------------------------------------------------------------------------------
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float xMax => x + width;
        public float yMax => y + height;
        public bool Contains( Vector2 point ) => point.x >= x && point.x < xMax && point.y >= y && point.y < yMax;

        public override string ToString() => string.Format( CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height );
    }

    // -------------------------------------------------------------------------------------------
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color( float r, float g, float b ) : this( r, g, b, 1f ) { }

        public static Color white => new Color( 1f, 1f, 1f );
        public static Color black => new Color( 0f, 0f, 0f );
        public static Color grey => new Color( 0.5f, 0.5f, 0.5f );
        public static Color gray => grey;
        public static Color red => new Color( 1f, 0f, 0f );
        public static Color green => new Color( 0f, 1f, 0f );
        public static Color blue => new Color( 0f, 0f, 1f );

        /// <summary>
        /// This is an exact comparison of the four floats, unlike Unity, where == on colours allows
        /// the same small tolerance as on a Vector4.
        /// </summary>
        public static bool operator ==( Color p, Color q ) => p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
        public static bool operator !=( Color p, Color q ) => !( p == q );
        public override bool Equals( object other ) => other is Color && this == (Color)other;
        public override int GetHashCode() => HashCode.Combine( r, g, b, a );
        public override string ToString() => string.Format( CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a );
    }

    // -------------------------------------------------------------------------------------------
    public static class Mathf
    {
        public static int Max( int a, int b ) => a > b ? a : b;
        public static float Max( float a, float b ) => a > b ? a : b;
        public static int Min( int a, int b ) => a < b ? a : b;
        public static float Min( float a, float b ) => a < b ? a : b;

        // Over no values at all: 0.
        public static int Max( params int[] values ) => values.Length == 0 ? 0 : values.Max();
        public static float Max( params float[] values ) => values.Length == 0 ? 0f : values.Max();
        public static int Min( params int[] values ) => values.Length == 0 ? 0 : values.Min();
        public static float Min( params float[] values ) => values.Length == 0 ? 0f : values.Min();

        public static float Abs( float f ) => Math.Abs( f );
        public static int Abs( int i ) => Math.Abs( i );
        public static float Clamp( float value, float min, float max ) => value < min ? min : value > max ? max : value;
        public static int Clamp( int value, int min, int max ) => value < min ? min : value > max ? max : value;
    }

    // -------------------------------------------------------------------------------------------
    public static class Random
    {
        static readonly System.Random m_Random = new System.Random();
        const int m_FloatSteps = 1 << 24;

        // max is exclusive; an empty range gives min.
        public static int Range( int min, int max ) => min >= max ? min : m_Random.Next( min, max );

        // Both ends can come out.
        public static float Range( float min, float max )
        {
            float t = m_Random.Next( 0, m_FloatSteps + 1 ) / (float)m_FloatSteps;
            return min + ( max - min ) * t;
        }
    }

    // -------------------------------------------------------------------------------------------
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray( Vector3 origin, Vector3 direction ) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint( float distance ) => m_Origin + m_Direction * distance;
        public override string ToString() => string.Format( "Origin: {0}, Dir: {1}", m_Origin, m_Direction );
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }
}
