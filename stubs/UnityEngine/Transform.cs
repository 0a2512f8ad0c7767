// Stand-in for the Unity engine's Transform and RectTransform: hierarchy, local and world
// position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos = Vector3.zero, localScl = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;

        internal virtual void CopyFrom(Transform other)
        {
            localPos = other.localPos; localRot = other.localRot; localScl = other.localScl;
            parentTransform = other.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var c in children) c.parentTransform = this;
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Runtime.roots.Remove(go);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!go.isAsset) Runtime.roots.Add(go);
            if (newParent != null && go.isAsset != newParent.go.isAsset) Runtime.SetAsset(go, newParent.go.isAsset);
            // Only position and rotation are restored here. Unity, when worldPositionStays is
            // true, also changes the local scale so that the world scale stays.
            if (worldPositionStays) { position = pos; rotation = rot; }
            Runtime.ActiveChanged(go);
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; }
        }

        public Vector2 anchoredPosition
        {
            // This is read straight from the local position with no anchors, unlike Unity, where
            // the anchored position is measured from the anchor reference point.
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
            set
            {
                var d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y));
            }
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            // The rectangle comes from sizeDelta and pivot alone. In Unity, sizeDelta equals the
            // rectangle's size only when the anchors meet at one point.
            float x0 = -pivot.x * sizeDelta.x, y0 = -pivot.y * sizeDelta.y, x1 = x0 + sizeDelta.x, y1 = y0 + sizeDelta.y;
            corners[0] = TransformPoint(new Vector3(x0, y0, 0));
            corners[1] = TransformPoint(new Vector3(x0, y1, 0));
            corners[2] = TransformPoint(new Vector3(x1, y1, 0));
            corners[3] = TransformPoint(new Vector3(x1, y0, 0));
        }
    }
}
