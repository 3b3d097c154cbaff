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

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return ReferenceEquals(m_Parent, null) ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = ReferenceEquals(m_Parent, null) ? position : m_Parent.InverseTransformPoint(position);
            return Vector3.Scale(Quaternion.Inverse(m_LocalRotation) * (p - localPosition), Reciprocal(m_LocalScale));
        }

        static Vector3 Reciprocal(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

        // ---- movement ----

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        // ---- hierarchy ----

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (!ReferenceEquals(t.m_Parent, null)) t = t.m_Parent; return t; } }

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
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchoredPosition;
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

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
            // A root canvas that is not world space gets exactly the screen size here, while in
            // Unity its size is the screen size divided by the canvas scaleFactor.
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
    }
}
