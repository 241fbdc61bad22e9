// Stand-in for UnityEngine (Unity engine): Matrix4x4 with real math (column vectors, OpenGL-style projections).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Matrix4x4, this stub defines no == or != operator, so matrices can only be
    /// compared with Equals, which needs every element to match exactly.
    /// </summary>
    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            m00 = column0.x; m01 = column1.x; m02 = column2.x; m03 = column3.x;
            m10 = column0.y; m11 = column1.y; m12 = column2.y; m13 = column3.y;
            m20 = column0.z; m21 = column1.z; m22 = column2.z; m23 = column3.z;
            m30 = column0.w; m31 = column1.w; m32 = column2.w; m33 = column3.w;
        }

        public float this[int row, int column]
        {
            get => this[row + column * 4];
            set => this[row + column * 4] = value;
        }

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                    case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                    case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                    case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
                    case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
                    case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
                    case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        public static Matrix4x4 zero => new Matrix4x4();
        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

        public Vector4 GetColumn(int index) => new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
        public Vector4 GetRow(int index) => new Vector4(this[index, 0], this[index, 1], this[index, 2], this[index, 3]);

        public void SetColumn(int index, Vector4 column)
        {
            this[0, index] = column.x; this[1, index] = column.y; this[2, index] = column.z; this[3, index] = column.w;
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
            return r;
        }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v) => new Vector4(
            m.m00 * v.x + m.m01 * v.y + m.m02 * v.z + m.m03 * v.w,
            m.m10 * v.x + m.m11 * v.y + m.m12 * v.z + m.m13 * v.w,
            m.m20 * v.x + m.m21 * v.y + m.m22 * v.z + m.m23 * v.w,
            m.m30 * v.x + m.m31 * v.y + m.m32 * v.z + m.m33 * v.w);

        public Vector3 MultiplyPoint(Vector3 p)
        {
            Vector3 r = MultiplyPoint3x4(p);
            float w = 1f / (m30 * p.x + m31 * p.y + m32 * p.z + m33);
            return r * w;
        }

        public Vector3 MultiplyPoint3x4(Vector3 p) => new Vector3(
            m00 * p.x + m01 * p.y + m02 * p.z + m03,
            m10 * p.x + m11 * p.y + m12 * p.z + m13,
            m20 * p.x + m21 * p.y + m22 * p.z + m23);

        public Vector3 MultiplyVector(Vector3 v) => new Vector3(
            m00 * v.x + m01 * v.y + m02 * v.z,
            m10 * v.x + m11 * v.y + m12 * v.z,
            m20 * v.x + m21 * v.y + m22 * v.z);

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
            float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
            float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = (1f - 2f * (yy + zz)) * s.x; m.m01 = 2f * (xy - wz) * s.y; m.m02 = 2f * (xz + wy) * s.z; m.m03 = pos.x;
            m.m10 = 2f * (xy + wz) * s.x; m.m11 = (1f - 2f * (xx + zz)) * s.y; m.m12 = 2f * (yz - wx) * s.z; m.m13 = pos.y;
            m.m20 = 2f * (xz - wy) * s.x; m.m21 = 2f * (yz + wx) * s.y; m.m22 = (1f - 2f * (xx + yy)) * s.z; m.m23 = pos.z;
            m.m33 = 1f;
            return m;
        }

        public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
        {
            float cot = 1f / (float)Math.Tan(fov * Mathf.Deg2Rad * 0.5f);
            float invDepth = 1f / (zNear - zFar);
            Matrix4x4 m = new Matrix4x4();
            m.m00 = cot / aspect;
            m.m11 = cot;
            m.m22 = (zFar + zNear) * invDepth;
            m.m23 = 2f * zFar * zNear * invDepth;
            m.m32 = -1f;
            return m;
        }

        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
        {
            Matrix4x4 m = identity;
            m.m00 = 2f / (right - left);
            m.m11 = 2f / (top - bottom);
            m.m22 = -2f / (zFar - zNear);
            m.m03 = -(right + left) / (right - left);
            m.m13 = -(top + bottom) / (top - bottom);
            m.m23 = -(zFar + zNear) / (zFar - zNear);
            return m;
        }

        public Matrix4x4 transpose
        {
            get
            {
                Matrix4x4 r = new Matrix4x4();
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                        r[i, j] = this[j, i];
                return r;
            }
        }

        // General inverse by cofactors (double precision); a singular matrix gives zero.
        public Matrix4x4 inverse
        {
            get
            {
                double[] a = new double[16];
                for (int i = 0; i < 16; i++) a[i] = this[i % 4, i / 4];
                double A(int r, int c) => a[r + c * 4];
                double s0 = A(0, 0) * A(1, 1) - A(1, 0) * A(0, 1);
                double s1 = A(0, 0) * A(1, 2) - A(1, 0) * A(0, 2);
                double s2 = A(0, 0) * A(1, 3) - A(1, 0) * A(0, 3);
                double s3 = A(0, 1) * A(1, 2) - A(1, 1) * A(0, 2);
                double s4 = A(0, 1) * A(1, 3) - A(1, 1) * A(0, 3);
                double s5 = A(0, 2) * A(1, 3) - A(1, 2) * A(0, 3);
                double c5 = A(2, 2) * A(3, 3) - A(3, 2) * A(2, 3);
                double c4 = A(2, 1) * A(3, 3) - A(3, 1) * A(2, 3);
                double c3 = A(2, 1) * A(3, 2) - A(3, 1) * A(2, 2);
                double c2 = A(2, 0) * A(3, 3) - A(3, 0) * A(2, 3);
                double c1 = A(2, 0) * A(3, 2) - A(3, 0) * A(2, 2);
                double c0 = A(2, 0) * A(3, 1) - A(3, 0) * A(2, 1);
                double det = s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
                if (det == 0.0) return zero;
                double inv = 1.0 / det;
                Matrix4x4 r = new Matrix4x4();
                r[0, 0] = (float)((A(1, 1) * c5 - A(1, 2) * c4 + A(1, 3) * c3) * inv);
                r[0, 1] = (float)((-A(0, 1) * c5 + A(0, 2) * c4 - A(0, 3) * c3) * inv);
                r[0, 2] = (float)((A(3, 1) * s5 - A(3, 2) * s4 + A(3, 3) * s3) * inv);
                r[0, 3] = (float)((-A(2, 1) * s5 + A(2, 2) * s4 - A(2, 3) * s3) * inv);
                r[1, 0] = (float)((-A(1, 0) * c5 + A(1, 2) * c2 - A(1, 3) * c1) * inv);
                r[1, 1] = (float)((A(0, 0) * c5 - A(0, 2) * c2 + A(0, 3) * c1) * inv);
                r[1, 2] = (float)((-A(3, 0) * s5 + A(3, 2) * s2 - A(3, 3) * s1) * inv);
                r[1, 3] = (float)((A(2, 0) * s5 - A(2, 2) * s2 + A(2, 3) * s1) * inv);
                r[2, 0] = (float)((A(1, 0) * c4 - A(1, 1) * c2 + A(1, 3) * c0) * inv);
                r[2, 1] = (float)((-A(0, 0) * c4 + A(0, 1) * c2 - A(0, 3) * c0) * inv);
                r[2, 2] = (float)((A(3, 0) * s4 - A(3, 1) * s2 + A(3, 3) * s0) * inv);
                r[2, 3] = (float)((-A(2, 0) * s4 + A(2, 1) * s2 - A(2, 3) * s0) * inv);
                r[3, 0] = (float)((-A(1, 0) * c3 + A(1, 1) * c1 - A(1, 2) * c0) * inv);
                r[3, 1] = (float)((A(0, 0) * c3 - A(0, 1) * c1 + A(0, 2) * c0) * inv);
                r[3, 2] = (float)((-A(3, 0) * s3 + A(3, 1) * s1 - A(3, 2) * s0) * inv);
                r[3, 3] = (float)((A(2, 0) * s3 - A(2, 1) * s1 + A(2, 2) * s0) * inv);
                return r;
            }
        }

        public bool Equals(Matrix4x4 other)
        {
            for (int i = 0; i < 16; i++) if (!this[i].Equals(other[i])) return false;
            return true;
        }
        public override bool Equals(object other) => other is Matrix4x4 m && Equals(m);
        public override int GetHashCode() => GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            for (int r = 0; r < 4; r++)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}", this[r, 0], this[r, 1], this[r, 2], this[r, 3]));
            return sb.ToString();
        }
    }
}
