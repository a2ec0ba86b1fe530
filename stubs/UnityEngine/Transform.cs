// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
            parentValue = other.parentValue;

            if (parentValue != null)
                parentValue.children[parentValue.children.IndexOf(other)] = this;

            children.AddRange(other.children);

            foreach (Transform child in children)
                child.parentValue = this;
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;

            if (parentValue != null)
                parentValue.children.Remove(this);
            else
                Runtime.roots.Remove(gameObject);

            parentValue = newParent;

            if (parentValue != null)
                parentValue.children.Add(this);
            else
                Runtime.roots.Add(gameObject);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parentValue == null ? Vector3.one : parentValue.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }

            if (wasActive != gameObject.activeInHierarchy)
                Runtime.ActivationChanged(gameObject, !wasActive);
        }

        internal void DetachFromParent()
        {
            if (parentValue != null)
                parentValue.children.Remove(this);

            parentValue = null;
        }

        public Transform Find(string path)
        {
            Transform current = this;

            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(child => child.name == part);

                if (current == null)
                    return null;
            }

            return current;
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 parentScale = parentValue == null ? Vector3.one : parentValue.lossyScale;
                // The scale here is the plain product of the local scales up the chain, with no
                // regard for rotation, and TransformPoint builds on it. Unity derives lossyScale
                // and world points from the full world matrix, so the two differ when a rotated
                // object sits under a non-uniform scale.
                return Vector3.Scale(parentScale, localScale);
            }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = Vector2.zero;
        public Vector2 anchorMax = Vector2.one;
    }
}
