// Stand-in for UnityEngine's Transform (positions only; rotation never moves a child).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		/// <summary>Setting it keeps the local values as they are.</summary>
		public Transform parent
		{
			get => parentField;
			set
			{
				// Unity's parent setter keeps the world position and changes the local values
				// instead.
				if (ReferenceEquals(parentField, value)) return;
				parentField?.children.Remove(this);
				parentField = value;
				value?.children.Add(this);
				Engine.Sync(gameObject);
			}
		}
		public Transform root { get { Transform t = this; while ((object)t.parentField != null) t = t.parentField; return t; } }

		/// <summary>Parent's world position + parent's lossyScale * localPosition.</summary>
		public Vector3 position
		{
			get => (object)parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition);
			set
			{
				if ((object)parentField == null) { localPosition = value; return; }
				Vector3 s = parentField.lossyScale, d = value - parentField.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Vector3 lossyScale => (object)parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
		/// <summary>
		/// Unity applies this as a rotation, which here never turns or moves children.
		/// </summary>
		public void Rotate(Vector3 eulerAngles) => localEulerAngles += eulerAngles;

		public int childCount => children.Count;
		/// <summary>A child by name, or a path "a/b" of names.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
