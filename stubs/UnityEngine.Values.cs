// Stand-in for the Unity engine's value types (namespace UnityEngine): the members that the game's
// scripts and the tweens use, computed with System.Numerics.
using N = System.Numerics.Vector3;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        static N V(Vector3 v) => new N(v.x, v.y, v.z);
        static Vector3 V(N v) => new Vector3(v.X, v.Y, v.Z);

        public static float Distance(Vector3 a, Vector3 b) => N.Distance(V(a), V(b));

        /// <summary>Moves at most maxDistanceDelta toward target, never past it.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = V(target) - V(current);
            float length = d.Length();
            return length <= maxDistanceDelta || length == 0 ? target : V(V(current) + d / length * maxDistanceDelta);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => V(V(a) + V(b));
        public static Vector3 operator -(Vector3 a, Vector3 b) => V(V(a) - V(b));

        /// <summary>
        /// Prints each float in full, while Unity's Vector3.ToString rounds to a fixed number of
        /// decimals.
        /// </summary>
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => new Vector2();
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
