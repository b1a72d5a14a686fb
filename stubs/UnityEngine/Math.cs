// Stand-in for the engine's math types: vectors, quaternions, colours, rays and layer masks.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float p_fX, float p_fY)
        {
            x = p_fX;
            y = p_fY;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float p_fX, float p_fY, float p_fZ = 0)
        {
            x = p_fX;
            y = p_fY;
            z = p_fZ;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

        public Vector3 normalized
        {
            get
            {
                float fLength = magnitude;
                return fLength > 1e-5f ? this / fLength : zero;
            }
        }

        public static Vector3 operator +(Vector3 p_kA, Vector3 p_kB) { return new Vector3(p_kA.x + p_kB.x, p_kA.y + p_kB.y, p_kA.z + p_kB.z); }
        public static Vector3 operator -(Vector3 p_kA, Vector3 p_kB) { return new Vector3(p_kA.x - p_kB.x, p_kA.y - p_kB.y, p_kA.z - p_kB.z); }
        public static Vector3 operator -(Vector3 p_kA) { return new Vector3(-p_kA.x, -p_kA.y, -p_kA.z); }
        public static Vector3 operator *(Vector3 p_kA, float p_fB) { return new Vector3(p_kA.x * p_fB, p_kA.y * p_fB, p_kA.z * p_fB); }
        public static Vector3 operator *(float p_fA, Vector3 p_kB) { return p_kB * p_fA; }
        public static Vector3 operator /(Vector3 p_kA, float p_fB) { return new Vector3(p_kA.x / p_fB, p_kA.y / p_fB, p_kA.z / p_fB); }

        public static float Dot(Vector3 p_kA, Vector3 p_kB)
        {
            return p_kA.x * p_kB.x + p_kA.y * p_kB.y + p_kA.z * p_kB.z;
        }

        public static Vector3 Cross(Vector3 p_kA, Vector3 p_kB)
        {
            return new Vector3(p_kA.y * p_kB.z - p_kA.z * p_kB.y, p_kA.z * p_kB.x - p_kA.x * p_kB.z, p_kA.x * p_kB.y - p_kA.y * p_kB.x);
        }

        public static Vector3 Scale(Vector3 p_kA, Vector3 p_kB)
        {
            return new Vector3(p_kA.x * p_kB.x, p_kA.y * p_kB.y, p_kA.z * p_kB.z);
        }

        public static float Distance(Vector3 p_kA, Vector3 p_kB)
        {
            return (p_kA - p_kB).magnitude;
        }

        public override string ToString()
        {
            return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float p_fX, float p_fY, float p_fZ, float p_fW)
        {
            x = p_fX;
            y = p_fY;
            z = p_fZ;
            w = p_fW;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>
        /// Private in this stub, unlike Unity's public AngleAxis; the axis is used as given without
        /// normalising, so callers here pass unit axes.
        /// </summary>
        private static Quaternion AngleAxis(float p_fDegrees, Vector3 p_kAxis)
        {
            float fHalf = p_fDegrees * Mathf.Deg2Rad * 0.5f;
            float fSin = (float)Math.Sin(fHalf);
            return new Quaternion(p_kAxis.x * fSin, p_kAxis.y * fSin, p_kAxis.z * fSin, (float)Math.Cos(fHalf));
        }

        // Z first, then X, then Y, as the engine turns.
        public static Quaternion Euler(float p_fX, float p_fY, float p_fZ)
        {
            return AngleAxis(p_fY, Vector3.up) * AngleAxis(p_fX, Vector3.right) * AngleAxis(p_fZ, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 p_kAngles)
        {
            return Euler(p_kAngles.x, p_kAngles.y, p_kAngles.z);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float fSinX = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
                float fX = (float)Math.Asin(fSinX);
                float fY;
                float fZ = 0;
                if (Math.Abs(fSinX) > 0.9999f)
                {
                    fY = (float)Math.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
                }
                else
                {
                    fY = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                    fZ = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                }
                return new Vector3(Wrap(fX * Mathf.Rad2Deg), Wrap(fY * Mathf.Rad2Deg), Wrap(fZ * Mathf.Rad2Deg));
            }
            set
            {
                this = Euler(value);
            }
        }

        private static float Wrap(float p_fDegrees)
        {
            float fResult = p_fDegrees % 360;
            return fResult < 0 ? fResult + 360 : fResult;
        }

        public static Quaternion Inverse(Quaternion p_kQ)
        {
            return new Quaternion(-p_kQ.x, -p_kQ.y, -p_kQ.z, p_kQ.w);
        }

        public static Quaternion LookRotation(Vector3 p_kForward)
        {
            return LookRotation(p_kForward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 p_kForward, Vector3 p_kUp)
        {
            Vector3 kF = p_kForward.normalized;
            if (kF.magnitude == 0)
            {
                return identity;
            }
            Vector3 kR = Vector3.Cross(p_kUp, kF).normalized;
            if (kR.magnitude == 0)
            {
                kR = Vector3.right;
            }
            Vector3 kU = Vector3.Cross(kF, kR);
            // The rotation whose matrix has the columns right, up and forward.
            float fTrace = kR.x + kU.y + kF.z;
            float fS;
            if (fTrace > 0)
            {
                fS = (float)Math.Sqrt(fTrace + 1) * 2;
                return new Quaternion((kU.z - kF.y) / fS, (kF.x - kR.z) / fS, (kR.y - kU.x) / fS, 0.25f * fS);
            }
            if (kR.x > kU.y && kR.x > kF.z)
            {
                fS = (float)Math.Sqrt(1 + kR.x - kU.y - kF.z) * 2;
                return new Quaternion(0.25f * fS, (kU.x + kR.y) / fS, (kF.x + kR.z) / fS, (kU.z - kF.y) / fS);
            }
            if (kU.y > kF.z)
            {
                fS = (float)Math.Sqrt(1 + kU.y - kR.x - kF.z) * 2;
                return new Quaternion((kU.x + kR.y) / fS, 0.25f * fS, (kF.y + kU.z) / fS, (kF.x - kR.z) / fS);
            }
            fS = (float)Math.Sqrt(1 + kF.z - kR.x - kU.y) * 2;
            return new Quaternion((kF.x + kR.z) / fS, (kF.y + kU.z) / fS, 0.25f * fS, (kR.y - kU.x) / fS);
        }

        public static Quaternion operator *(Quaternion p_kA, Quaternion p_kB)
        {
            return new Quaternion(
                p_kA.w * p_kB.x + p_kA.x * p_kB.w + p_kA.y * p_kB.z - p_kA.z * p_kB.y,
                p_kA.w * p_kB.y + p_kA.y * p_kB.w + p_kA.z * p_kB.x - p_kA.x * p_kB.z,
                p_kA.w * p_kB.z + p_kA.z * p_kB.w + p_kA.x * p_kB.y - p_kA.y * p_kB.x,
                p_kA.w * p_kB.w - p_kA.x * p_kB.x - p_kA.y * p_kB.y - p_kA.z * p_kB.z);
        }

        public static Vector3 operator *(Quaternion p_kQ, Vector3 p_kV)
        {
            Vector3 kAxis = new Vector3(p_kQ.x, p_kQ.y, p_kQ.z);
            Vector3 kT = 2 * Vector3.Cross(kAxis, p_kV);
            return p_kV + p_kQ.w * kT + Vector3.Cross(kAxis, kT);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin(float p_fValue) { return (float)Math.Sin(p_fValue); }
        public static float Cos(float p_fValue) { return (float)Math.Cos(p_fValue); }
        public static int FloorToInt(float p_fValue) { return (int)Math.Floor(p_fValue); }
        public static float Min(float p_fA, float p_fB) { return Math.Min(p_fA, p_fB); }
        public static int Max(int p_iA, int p_iB) { return Math.Max(p_iA, p_iB); }
        public static float Pow(float p_fValue, float p_fPower) { return (float)Math.Pow(p_fValue, p_fPower); }

        public static float Clamp(float p_fValue, float p_fMin, float p_fMax)
        {
            return p_fValue < p_fMin ? p_fMin : p_fValue > p_fMax ? p_fMax : p_fValue;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float p_fR, float p_fG, float p_fB, float p_fA = 1)
        {
            r = p_fR;
            g = p_fG;
            b = p_fB;
            a = p_fA;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 p_kOrigin, Vector3 p_kDirection)
        {
            origin = p_kOrigin;
            direction = p_kDirection.normalized;
        }
    }

    public struct LayerMask
    {
        private static List<string> s_kLayers;
        private int m_iMask;

        public static implicit operator int(LayerMask p_kMask)
        {
            return p_kMask.m_iMask;
        }

        public static implicit operator LayerMask(int p_iMask)
        {
            return new LayerMask { m_iMask = p_iMask };
        }

        /// <summary>
        /// Reads the layer names from ProjectSettings/TagManager.asset beside the assemblies; -1 for
        /// a name it lacks.
        /// </summary>
        public static int NameToLayer(string p_kName)
        {
            // Unity needs no file for this, but here a missing or unreadable settings file throws
            // from File.ReadAllLines; the names are read once and kept for the process, with each
            // "-" entry under the "layers:" line taken as the next layer index and any other line
            // ending the list.
            if (s_kLayers == null)
            {
                List<string> kLayers = new List<string>();
                bool bInLayers = false;
                foreach (string kLine in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectSettings", "TagManager.asset")))
                {
                    if (bInLayers && kLine.TrimStart().StartsWith("-"))
                    {
                        kLayers.Add(kLine.Trim().Substring(1).Trim());
                    }
                    else
                    {
                        bInLayers = kLine.Trim() == "layers:";
                    }
                }
                s_kLayers = kLayers;
            }
            return p_kName.Length == 0 ? -1 : s_kLayers.IndexOf(p_kName);
        }
    }
}
