// Stand-in for UnityEngine's Quaternion: rotations with Euler angles in degrees applied Z, then X, then Y.
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        // Angles in degrees, each in 0..360, such that Euler(eulerAngles) gives this rotation back.
        public Vector3 eulerAngles
        {
            get
            {
                // Rotation matrix entries of R = Ry * Rx * Rz.
                float m01 = 2f * (x * y - w * z);
                float m02 = 2f * (x * z + w * y);
                float m10 = 2f * (x * y + w * z);
                float m11 = 1f - 2f * (x * x + z * z);
                float m12 = 2f * (y * z - w * x);
                float m22 = 1f - 2f * (x * x + y * y);
                float m00 = 1f - 2f * (y * y + z * z);
                float m20 = 2f * (x * z - w * y);

                float sinX = Mathf.Clamp(-m12, -1f, 1f);
                double ex = Math.Asin(sinX);
                double ey;
                double ez;
                if (Math.Abs(sinX) < 0.99999f)
                {
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    // Gimbal lock: Y and Z turn about the same axis, put it all in Y.
                    ey = Math.Atan2(-m20, m00);
                    ez = 0.0;
                }
                return new Vector3(To360(ex), To360(ey), To360(ez));
            }
        }

        private static float To360(double radians)
        {
            float deg = (float)(radians * (180.0 / Math.PI)) % 360f;
            if (deg < 0f)
            {
                deg += 360f;
            }
            if (deg >= 360f)
            {
                deg -= 360f;
            }
            return deg;
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion qx = AxisRotation(x, 1f, 0f, 0f);
            Quaternion qy = AxisRotation(y, 0f, 1f, 0f);
            Quaternion qz = AxisRotation(z, 0f, 0f, 1f);
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f)
            {
                return identity;
            }
            return AxisRotation(angle, n.x, n.y, n.z);
        }

        private static Quaternion AxisRotation(float degrees, float ax, float ay, float az)
        {
            double half = degrees * (Math.PI / 180.0) * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f)
            {
                return q;
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        // Applies rhs first, then lhs.
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y - lhs.x * rhs.z + lhs.y * rhs.w + lhs.z * rhs.x,
                lhs.w * rhs.z + lhs.x * rhs.y - lhs.y * rhs.x + lhs.z * rhs.w,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        // Rotates the point by the rotation.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // t = 2 (q.xyz x v); v' = v + w t + q.xyz x t
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        public override bool Equals(object other)
        {
            return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }
    }
}
