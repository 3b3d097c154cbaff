// Engine stand-in: UnityEngine Transform and RectTransform (hierarchy, local/world pose, Find by path).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
        [NonSerialized] internal Vector3 m_LocalPosition;
        [NonSerialized] internal Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        public bool hasChanged { get; set; }

        // ---- local pose ----

        public virtual Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        // ---- world pose ----

        public Vector3 position
        {
            get => ReferenceEquals(m_Parent, null) ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return ReferenceEquals(m_Parent, null) ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = ReferenceEquals(m_Parent, null) ? position : m_Parent.InverseTransformPoint(position);
            return Vector3.Scale(Quaternion.Inverse(m_LocalRotation) * (p - localPosition), Reciprocal(m_LocalScale));
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        static Vector3 Reciprocal(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

        // ---- movement ----

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        // ---- hierarchy ----

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (!ReferenceEquals(t.m_Parent, null)) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (var t = p; !ReferenceEquals(t, null); t = t.m_Parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot set the parent of a Transform to itself or one of its children."); return; }
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            int scene = root.gameObject.m_SceneHandle;
            if (!ReferenceEquals(m_Parent, null)) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (!ReferenceEquals(p, null)) p.m_Children.Add(this);
            else gameObject.m_SceneHandle = scene;
            if (worldPositionStays)
            {
                rotation = wr;
                if (!ReferenceEquals(p, null)) localScale = Vector3.Scale(ws, Reciprocal(p.lossyScale));
                else localScale = ws;
                position = wp;
            }
            hasChanged = true;
            EngineLoop.UpdateActivation(gameObject);
        }

        public bool IsChildOf(Transform parent)
        {
            for (var t = this; !ReferenceEquals(t, null); t = t.m_Parent) if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        public int GetSiblingIndex() => ReferenceEquals(m_Parent, null) ? 0 : m_Parent.m_Children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (ReferenceEquals(m_Parent, null)) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>Finds a child by name, or by a path of names separated by '/' (inactive children included).</summary>
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException(nameof(n));
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.m_Parent; if (ReferenceEquals(t, null)) return null; continue; }
                Transform next = null;
                foreach (var c in t.m_Children) if (!c.m_Destroyed && c.gameObject.name == part) { next = c; break; }
                if (ReferenceEquals(next, null)) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchoredPosition;
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

        public Vector3 anchoredPosition3D
        {
            get => new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z);
            set { m_AnchoredPosition = new Vector2(value.x, value.y); m_LocalPosition.z = value.z; }
        }

        /// <summary>The parent's rectangle in its local space; a root screen-space canvas spans the screen.</summary>
        Rect ParentRect()
        {
            if (m_Parent is RectTransform prt) return prt.rect;
            return new Rect(0f, 0f, 0f, 0f);
        }

        Vector2 AnchorReference(Rect pr) => new Vector2(
            pr.x + pr.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
            pr.y + pr.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));

        Vector2 Size()
        {
            var canvas = gameObject.GetComponent<Canvas>();
            if (canvas != null && !(m_Parent is RectTransform) && canvas.renderMode != RenderMode.WorldSpace)
                return new Vector2(Screen.width, Screen.height);
            Rect pr = ParentRect();
            return new Vector2(pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
                               pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
        }

        public Rect rect
        {
            get { Vector2 s = Size(); return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y); }
        }

        public override Vector3 localPosition
        {
            get { Vector2 a = AnchorReference(ParentRect()); return new Vector3(a.x + m_AnchoredPosition.x, a.y + m_AnchoredPosition.y, m_LocalPosition.z); }
            set
            {
                Vector2 a = AnchorReference(ParentRect());
                m_AnchoredPosition = new Vector2(value.x - a.x, value.y - a.y);
                m_LocalPosition = value;
                hasChanged = true;
            }
        }

        public Vector2 offsetMin
        {
            get => new Vector2(m_AnchoredPosition.x - m_SizeDelta.x * m_Pivot.x, m_AnchoredPosition.y - m_SizeDelta.y * m_Pivot.y);
            set
            {
                Vector2 d = new Vector2(value.x - offsetMin.x, value.y - offsetMin.y);
                m_SizeDelta = new Vector2(m_SizeDelta.x - d.x, m_SizeDelta.y - d.y);
                m_AnchoredPosition = new Vector2(m_AnchoredPosition.x + d.x * (1 - m_Pivot.x), m_AnchoredPosition.y + d.y * (1 - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get => new Vector2(m_AnchoredPosition.x + m_SizeDelta.x * (1 - m_Pivot.x), m_AnchoredPosition.y + m_SizeDelta.y * (1 - m_Pivot.y));
            set
            {
                Vector2 d = new Vector2(value.x - offsetMax.x, value.y - offsetMax.y);
                m_SizeDelta = new Vector2(m_SizeDelta.x + d.x, m_SizeDelta.y + d.y);
                m_AnchoredPosition = new Vector2(m_AnchoredPosition.x + d.x * m_Pivot.x, m_AnchoredPosition.y + d.y * m_Pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect pr = ParentRect();
            if (axis == Axis.Horizontal) m_SizeDelta.x = size - pr.width * (m_AnchorMax.x - m_AnchorMin.x);
            else m_SizeDelta.y = size - pr.height * (m_AnchorMax.y - m_AnchorMin.y);
        }

        /// <summary>The four corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }
    }
}
