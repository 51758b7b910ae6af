// Stand-in for Unity's Transform and RectTransform: a parent/child tree with local position and
// scale (rotation is kept, not applied), with only the members the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// An index outside 0..childCount-1 throws ArgumentOutOfRangeException from the list here,
        /// where Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : Vector3.Unscale(value - m_parent.position, m_parent.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            Reparent(newParent);
            // Only the world position is restored. With worldPositionStays, Unity also adjusts the
            // local rotation and scale to keep the world ones, but here they stay unchanged.
            if (worldPositionStays) position = world;
            if (was && !gameObject.activeInHierarchy) gameObject.Deactivate();
            else if (!was) gameObject.Activate();
        }

        internal void Reparent(Transform newParent)
        {
            Detach();
            m_parent = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        internal void Detach()
        {
            if (m_parent != null) m_parent.children.Remove(this);
            m_parent = null;
        }

        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localScale = old.localScale;
            Reparent(old.m_parent);
            old.Detach();
            children.AddRange(old.children);
            foreach (Transform child in children) child.m_parent = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        // Order: bottom-left, top-left, top-right, bottom-right, around a centred pivot.
        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 half = Vector3.Scale(lossyScale, sizeDelta) * 0.5f;
            Vector3 c = position;
            corners[0] = new Vector3(c.x - half.x, c.y - half.y, c.z);
            corners[1] = new Vector3(c.x - half.x, c.y + half.y, c.z);
            corners[2] = new Vector3(c.x + half.x, c.y + half.y, c.z);
            corners[3] = new Vector3(c.x + half.x, c.y - half.y, c.z);
        }
    }
}
