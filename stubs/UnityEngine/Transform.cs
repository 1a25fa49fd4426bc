// Stands in for Unity's Transform, in 2D: world position, rotation about z and a parent whose
// moves and turns the children follow. Scale is kept but does not reach the children.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        float localAngle;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        internal float rotationZ
        {
            get { return localAngle + (parent is null ? 0f : parent.rotationZ); }
            set { localAngle = value - (parent is null ? 0f : parent.rotationZ); }
        }

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + Quaternion.Euler(0f, 0f, parent.rotationZ) * localPosition; }
            set { localPosition = parent is null ? value : Quaternion.Euler(0f, 0f, -parent.rotationZ) * (value - parent.position); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0f, 0f, (rotationZ % 360f + 360f) % 360f); }
            set { rotationZ = value.z; }
        }

        public Vector3 up
        {
            get { return Quaternion.Euler(0f, 0f, rotationZ) * Vector3.up; }
            set { rotationZ = System.MathF.Atan2(-value.x, value.y) * 180f / System.MathF.PI; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Keeps the world position and rotation, as Unity does.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            float worldAngle = rotationZ;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotationZ = worldAngle;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localAngle += angle * axis.z;
        }
    }
}
