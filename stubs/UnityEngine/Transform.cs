// Stand-in for the Unity engine (UnityEngine.dll): Transform. A child's position is its parent's
// position plus its own offset; rotations are kept per object and do not carry to children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 local;
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();

		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parent == null ? local : parent.position + local; }
			set { local = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles
		{
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}
	}
}
