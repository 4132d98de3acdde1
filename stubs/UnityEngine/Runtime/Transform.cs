// Stand-in for the Unity engine: Transform and RectTransform (local/world pose, hierarchy, lookup).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;
        private Quaternion _localRotation = Quaternion.identity;

        internal Transform()
        {
        }

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;

        public int childCount => _children.Count;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value.normalized;
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        /// <summary>
        /// This is read-only here, unlike Unity, where both eulerAngles and localEulerAngles can
        /// also be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 localEulerAngles => _localRotation.eulerAngles;

        // Ignores the skew that rotated, non-uniformly scaled parents would give.
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == _parent)
            {
                return;
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y),
                    Divide(worldScale.z, parentScale.z));
            }
            EngineHost.ActiveChanged(gameObject, wasActive);
        }

        public Transform GetChild(int index) => _children[index];

        // A child name, or a path "a/b/c" of child names; inactive children are found too.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current._children.Find(c => !c.IsDestroyed && c.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + _localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(_localRotation) * (inParent - localPosition);
            return new Vector3(Divide(unrotated.x, localScale.x), Divide(unrotated.y, localScale.y),
                Divide(unrotated.z, localScale.z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion delta = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = _localRotation * delta;
            }
            else
            {
                rotation = delta * rotation;
            }
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        internal IReadOnlyList<Transform> Children => _children;

        internal virtual void CopyLocalValues(Transform source)
        {
            localPosition = source.localPosition;
            _localRotation = source._localRotation;
            localScale = source.localScale;
        }

        internal void DetachFromParent()
        {
            _parent?._children.Remove(this);
            _parent = null;
        }

        internal void CollectInChildren(Type type, bool includeInactive, IList result)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            gameObject.CollectComponents(type, result);
            foreach (Transform child in _children)
            {
                child.CollectInChildren(type, includeInactive, result);
            }
        }

        private static float Divide(float a, float b) => b == 0f ? 0f : a / b;
    }

    public sealed class RectTransform : Transform
    {
        // The scripts set heights only.
        public enum Axis
        {
            Vertical = 1
        }

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Anchors are not modelled (always together) and the pivot is the centre: the size is the sizeDelta.
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // The axis argument is ignored and the size always becomes the height. Unity's Axis
            // also has Horizontal, which sets the width.
            sizeDelta = new Vector2(sizeDelta.x, size);
        }

        internal override void CopyLocalValues(Transform source)
        {
            base.CopyLocalValues(source);
            if (source is RectTransform rect)
            {
                sizeDelta = rect.sizeDelta;
            }
        }
    }
}
