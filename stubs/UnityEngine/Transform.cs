// Stand-in for the Unity engine (UnityEngine): the transform hierarchy, a parent chain of
// position, rotation and scale. Setting parent keeps the world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores each transform's local position, rotation and scale and works out world values by
    /// walking up the parent chain on each read. The parent setter records the world pose first,
    /// then re-derives the local values under the new parent so the world pose stays put.
    /// SetParentKeepLocal keeps both parents' child lists in step.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;
        [System.NonSerialized] private Transform _parent;
        [System.NonSerialized] internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 position = this.position;
                Quaternion rotation = this.rotation;
                Vector3 scale = lossyScale;
                SetParentKeepLocal(value);
                this.position = position;
                this.rotation = rotation;
                Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            if (_parent != null)
                _parent._children.Remove(this);
            _parent = value;
            if (_parent != null)
                _parent._children.Add(this);
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : _parent.rotation.Inverse() * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
            Vector3 p = _localRotation.Inverse() * (inParent - _localPosition);
            return new Vector3(p.x / _localScale.x, p.y / _localScale.y, p.z / _localScale.z);
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
                rotation = Quaternion.LookRotation(direction);
        }

        /// <summary>This transform and all below it, parents before children.</summary>
        internal IEnumerable<Transform> Hierarchy()
        {
            yield return this;
            foreach (Transform child in _children.ToArray())
                foreach (Transform t in child.Hierarchy())
                    yield return t;
        }
    }
}
