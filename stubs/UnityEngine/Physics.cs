// Stand-in for the engine's cameras and physics: screen rays and raycasts against simple colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum StereoTargetEyeMask
    {
        None,
        Left,
        Right,
        Both
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public StereoTargetEyeMask stereoTargetEye = StereoTargetEyeMask.Both;

        public static Camera[] allCameras
        {
            get
            {
                return Engine.SceneObjects().Where(kObject => kObject.activeInHierarchy)
                    .Select(kObject => kObject.GetComponent<Camera>()).Where(kCamera => kCamera != null && kCamera.enabled).ToArray();
            }
        }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return allCameras.FirstOrDefault(kCamera => kCamera.tag == "MainCamera"); }
        }

        /// <summary>
        /// The ray starts at the camera's own position, while Unity starts it on the camera's near
        /// clipping plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p_kPosition)
        {
            float fTan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float fX = (2 * p_kPosition.x / Screen.width - 1) * fTan * Screen.width / Screen.height;
            float fY = (2 * p_kPosition.y / Screen.height - 1) * fTan;
            return new Ray(transform.position, transform.rotation * new Vector3(fX, fY, 1));
        }
    }

    public class Collider : Behaviour
    {
        // The distance along the ray to this collider, or infinity when the ray misses it.
        internal virtual float Intersect(Ray p_kRay)
        {
            return float.PositiveInfinity;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Intersect(Ray p_kRay)
        {
            Vector3 kToCentre = transform.position - p_kRay.origin;
            float fAlong = Vector3.Dot(kToCentre, p_kRay.direction);
            float fMiss = Vector3.Dot(kToCentre, kToCentre) - fAlong * fAlong;
            if (fMiss > radius * radius)
            {
                return float.PositiveInfinity;
            }
            float fHalfChord = (float)Math.Sqrt(radius * radius - fMiss);
            // A sphere behind the origin is missed; from inside it the hit is at the origin.
            return fAlong + fHalfChord < 0 ? float.PositiveInfinity : Math.Max(0, fAlong - fHalfChord);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Intersect(Ray p_kRay)
        {
            // A slab test in the box's own space, where the world distance maps linearly.
            Vector3 kOrigin = transform.InverseTransformPoint(p_kRay.origin);
            Vector3 kDirection = transform.InverseTransformPoint(p_kRay.origin + p_kRay.direction) - kOrigin;
            float fNear = 0;
            float fFar = float.PositiveInfinity;
            float[] afOrigin = { kOrigin.x, kOrigin.y, kOrigin.z };
            float[] afDirection = { kDirection.x, kDirection.y, kDirection.z };
            float[] afHalf = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(afDirection[i]) < 1e-7f)
                {
                    if (Math.Abs(afOrigin[i]) > afHalf[i])
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                float fA = (-afHalf[i] - afOrigin[i]) / afDirection[i];
                float fB = (afHalf[i] - afOrigin[i]) / afDirection[i];
                fNear = Math.Max(fNear, Math.Min(fA, fB));
                fFar = Math.Min(fFar, Math.Max(fA, fB));
            }
            return fNear <= fFar ? fNear : float.PositiveInfinity;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit among the active colliders on the mask's layers.
        /// </summary>
        public static bool Raycast(Ray p_kRay, out RaycastHit p_kHit, float p_fMaxDistance, int p_iLayerMask)
        {
            p_kHit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (GameObject kObject in Engine.SceneObjects())
            {
                if (!kObject.activeInHierarchy || (p_iLayerMask & (1 << kObject.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider kCollider in kObject.m_kComponents.OfType<Collider>())
                {
                    float fDistance = kCollider.enabled ? kCollider.Intersect(p_kRay) : float.PositiveInfinity;
                    if (fDistance < p_kHit.distance && fDistance <= p_fMaxDistance)
                    {
                        p_kHit = new RaycastHit { collider = kCollider, distance = fDistance, point = p_kRay.origin + p_kRay.direction * fDistance };
                    }
                }
            }
            return p_kHit.collider != null;
        }
    }
}
