// Stand-in for Unity's Transform (engine, not rebuilt).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        // A blank object stands for whatever its scene file held: a child it lacks is answered with a blank one.
        public Transform GetChild(int index)
        {
            // For an index past the last child, Unity throws. Here a blank object first gets blank
            // children up to that index. On any other object, the list lookup below throws
            // ArgumentOutOfRangeException.
            while (gameObject.blank && index >= children.Count && index >= 0)
                new GameObject("child" + children.Count) { blank = true }.transform.SetParent(this, false);
            return children[index];
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            // Here the world position leaves out the parent's rotation and uses only its scale. So
            // under a rotated parent it differs from Unity, which applies the parent's full
            // rotation as well.
            get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale);
        }

        public Quaternion rotation
        {
            // Rotations still compose fully with the parent's rotation, even though position above
            // ignores it.
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
                return;
            }
            var go = gameObject;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (parentT != null) parentT.children.Remove(this);
            else World.roots.Remove(go);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (!go.destroyed && !go.prefab) World.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p == null ? ws : Divide(ws, p.lossyScale);
            }
            World.SyncTree(go);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children)
                    if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        List<Transform> Siblings => parentT != null ? parentT.children : null;

        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : World.roots.IndexOf(gameObject);

        public void SetSiblingIndex(int index)
        {
            if (parentT == null)
            {
                if (!World.roots.Remove(gameObject)) return;
                World.roots.Insert(Mathf.Clamp(index, 0, World.roots.Count), gameObject);
                return;
            }
            var list = Siblings;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void DetachChildren()
        {
            foreach (var c in children.ToArray()) c.SetParent(null, true);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.parentT)
                if (ReferenceEquals(t, p)) return true;
            return false;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
