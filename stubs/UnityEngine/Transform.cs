// Stand-in for the engine's transforms: position, rotation and scale over a parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Transform's position is rebuilt through the parent's TransformPoint, which applies the
    /// parent's scale as well as its rotation and position.
    /// </summary>
    public class Transform : Component
    {
        private readonly List<Transform> m_kChildren = new List<Transform>();
        private Transform m_kParent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return m_kParent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return m_kChildren.Count; } }

        public Transform GetChild(int p_iIndex)
        {
            return m_kChildren[p_iIndex];
        }

        public void SetParent(Transform p_kParent, bool p_bWorldPositionStays = true)
        {
            Vector3 kPosition = position;
            Quaternion kRotation = rotation;
            m_kParent?.m_kChildren.Remove(this);
            m_kParent = p_kParent;
            m_kParent?.m_kChildren.Add(this);
            // Only position and rotation are restored here, and localScale is left as it was.
            // Unity's SetParent with worldPositionStays also adjusts the scale so that the world
            // scale is kept.
            if (p_bWorldPositionStays)
            {
                position = kPosition;
                rotation = kRotation;
            }
        }

        public Vector3 position
        {
            get { return m_kParent == null ? localPosition : m_kParent.TransformPoint(localPosition); }
            set { localPosition = m_kParent == null ? value : m_kParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_kParent == null ? localRotation : m_kParent.rotation * localRotation; }
            set { localRotation = m_kParent == null ? value : Quaternion.Inverse(m_kParent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p_kPoint)
        {
            Vector3 kLocal = localPosition + localRotation * Vector3.Scale(localScale, p_kPoint);
            return m_kParent == null ? kLocal : m_kParent.TransformPoint(kLocal);
        }

        public Vector3 InverseTransformPoint(Vector3 p_kPoint)
        {
            Vector3 kLocal = m_kParent == null ? p_kPoint : m_kParent.InverseTransformPoint(p_kPoint);
            kLocal = Quaternion.Inverse(localRotation) * (kLocal - localPosition);
            return new Vector3(kLocal.x / localScale.x, kLocal.y / localScale.y, localScale.z == 0 ? 0 : kLocal.z / localScale.z);
        }

        public void Rotate(float p_fX, float p_fY, float p_fZ)
        {
            localRotation = localRotation * Quaternion.Euler(p_fX, p_fY, p_fZ);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// This is a plain value here and does not move the transform. In Unity, anchoredPosition
        /// sets the local position relative to the anchors.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }

        public void ForceUpdateRectTransforms()
        {
        }
    }
}
