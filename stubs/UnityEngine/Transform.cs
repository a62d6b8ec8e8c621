// Stands in for Unity's Transform and RectTransform: the parent/child tree with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;
        [NonSerialized] Transform m_parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 position
        {
            get => m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation, so under a rotated parent with
        /// non-uniform scale this differs from Unity's lossyScale, which is taken from the world
        /// matrix and accounts for the skew.
        /// </summary>
        public Vector3 lossyScale => m_parent is null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }

        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
            return m_parent is null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = m_parent is null ? point : m_parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(Divide(p.x, m_localScale.x), Divide(p.y, m_localScale.y), Divide(p.z, m_localScale.z));
        }

        static float Divide(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent => m_parent;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_parent)) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            m_parent?.children.Remove(this);
            m_parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent is null ? Vector3.one : parent.lossyScale;
                m_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Engine.Refresh(gameObject);
        }

        internal void Detach()
        {
            m_parent?.children.Remove(this);
            m_parent = null;
        }

        // Takes the place of another transform on the same object (Transform replaced by RectTransform).
        internal void TakeOver(Transform old)
        {
            m_localPosition = old.m_localPosition;
            m_localRotation = old.m_localRotation;
            m_localScale = old.m_localScale;
            m_parent = old.m_parent;
            if (m_parent is not null) m_parent.children[m_parent.children.IndexOf(old)] = this;
            children = old.children;
            foreach (Transform child in children) child.m_parent = this;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // A path of child names separated by '/', searched from this transform's direct children.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        Vector2 m_anchoredPosition;
        Vector2 m_sizeDelta = new Vector2(100, 100);

        internal RectTransform() { }

        public enum Axis { Horizontal = 0, Vertical = 1 }

        public Vector2 anchoredPosition { get => m_anchoredPosition; set => m_anchoredPosition = value; }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }

        // Anchors and pivot sit at the centre.
        public Rect rect => new Rect(-m_sizeDelta.x / 2, -m_sizeDelta.y / 2, m_sizeDelta.x, m_sizeDelta.y);

        // The lower-left corner; setting it keeps the upper-right corner in place.
        public Vector2 offsetMin
        {
            get => m_anchoredPosition - m_sizeDelta / 2;
            set
            {
                Vector2 max = m_anchoredPosition + m_sizeDelta / 2;
                m_sizeDelta = max - value;
                m_anchoredPosition = value + m_sizeDelta / 2;
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) m_sizeDelta.x = size;
            else m_sizeDelta.y = size;
        }
    }
}
