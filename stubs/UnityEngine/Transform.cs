// Stand-in for the Unity engine: Transform, the hierarchy (parent, children, paths) and positions through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        internal Transform() { }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>Reparents keeping the world position, as the engine does.</summary>
        internal void SetParent(Transform value, bool keepWorld = true)
        {
            if (value == parentTransform) return;
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (keepWorld) position = world;
            if (before != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, gameObject.activeInHierarchy);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;

        /// <summary>The scale of the whole parent chain (no rotation is applied to positions).</summary>
        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(s.x == 0f ? 0f : d.x / s.x, s.y == 0f ? 0f : d.y / s.y, s.z == 0f ? 0f : d.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            // This sets the local rotation to the given value even under a parent. Unity treats
            // the value as a world rotation and removes the parent's rotation first, so under a
            // rotated parent the two differ.
            set => localRotation = value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// The translation is added in world axes. Unity's Translate(Vector3) defaults to
        /// Space.Self and turns the translation by the transform's own rotation first, so a rotated
        /// object moves differently here.
        /// </summary>
        public void Translate(Vector3 translation) => position = position + translation;

        /// <summary>The child at the path "a/b" (inactive ones too); below a blank object a missing child is created blank.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.gameObject.destroyed && c.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!t.gameObject.blank) return null;
                    next = t.CreateBlankChild(part);
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        /// <summary>The i-th child; below a blank object missing children up to i are created blank.</summary>
        public Transform GetChild(int index)
        {
            while (index >= children.Count && gameObject.blank) CreateBlankChild("Child" + children.Count);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        internal Transform CreateBlankChild(string childName)
        {
            var go = new GameObject(childName, gameObject.asset) { blank = true, layer = gameObject.layer };
            go.transform.SetParent(this, false);
            return go.transform;
        }

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
