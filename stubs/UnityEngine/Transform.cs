// A stand-in for the Unity engine, written for running this project's scripts off Unity: the Transform hierarchy (positions add up along parents; no rotation or scale math).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition, mLocalScale = Vector3.one;
        internal Quaternion mLocalRotation = Quaternion.identity;

        public Transform parent { get { return mParent; } set { SetParent(value); } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == mParent) return;
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (p != null) gameObject.mDontDestroy = false;
            if (worldPositionStays) position = world;
            EngineHost.ActiveChanged(gameObject, was);
        }
        internal void SetParentRaw(Transform p)
        {
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = p;
            if (p != null) p.mChildren.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (mParent == null) return;
            List<Transform> list = mParent.mChildren;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.mChildren)
                    if (c.name == part && !c.mDestroyed) { next = c; break; }
                // On a placeholder object, a missing child is made by Placeholders.MakeChild
                // instead of giving null, as Unity's Find does.
                if (next == null && t.gameObject.isPlaceholder) next = Placeholders.MakeChild(t.gameObject, part).transform;
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Vector3 position
        {
            // Local positions are summed along the parents, with no parent rotation or scale,
            // unlike Unity, which applies both.
            get { return mParent == null ? mLocalPosition : mParent.position + mLocalPosition; }
            set { mLocalPosition = mParent == null ? value : value - mParent.position; }
        }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Quaternion rotation
        {
            // Euler angles are added instead of composing quaternions as Unity does, so the result
            // matches Unity only when rotations about more than one axis are not combined.
            get { return mParent == null ? mLocalRotation : Quaternion.Euler(mParent.eulerAngles + mLocalRotation.eulerAngles); }
            set { mLocalRotation = mParent == null ? value : Quaternion.Euler(value.eulerAngles - mParent.eulerAngles); }
        }
        public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public void Rotate(Vector3 axis, float angle) { localEulerAngles += axis.normalized * angle; }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition;
        /// <summary>
        /// The rect is always centred with sizeDelta as its size, unlike Unity, where anchors and
        /// pivot also shape it.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }
}
