/*
 * Stores a pose and puts the object back into it on Reset: world position, world Euler rotation
 * and local scale. With SaveOnAwake the pose is captured from the transform in Awake; with
 * UseEditorValues the values set in the inspector are kept.
 */
using UnityEngine;

namespace CoinRush.Components
{
    public class TransformReset : MonoBehaviour
    {
        public enum CachingType { SaveOnAwake, UseEditorValues, }

        public Vector3 Position;
        public Vector3 Rotation;
        public Vector3 Scale;

        public CachingType Caching;

        public void Reset()
        {
            Debug.LogFormat("TransformReset::Resetting::{0}", this.name);

            this.transform.position = Position;
            this.transform.eulerAngles = Rotation;
            this.transform.localScale = Scale;
        }

        public void Awake()
        {
            if (Caching == CachingType.SaveOnAwake)
            {
                Position = this.transform.position;
                Rotation = this.transform.eulerAngles;
                Scale = this.transform.localScale;
            }
        }
    }
}
