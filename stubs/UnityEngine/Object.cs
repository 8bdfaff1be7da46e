// Stand-in for UnityEngine's Object: names, destroyed objects equal null, Destroy, Instantiate, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

#pragma warning disable CS0660, CS0661 // == follows Unity; Equals stays reference equality for lists and maps
	public class Object
	{
		string _name;
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.gameObject != null ? c.gameObject.name : _name; }
			set { Component c = this as Component; if (c != null && (object)c.gameObject != null) c.gameObject.name = value; else _name = value; }
		}

		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Gone(Object o) => (object)o == null || o.destroyed;
		/// <summary>
		/// Two different destroyed objects compare equal in this stub, since both count as null;
		/// Unity compares them by instance ID, so they stay unequal.
		/// </summary>
		public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);

		/// <summary>Deferred to the end of the frame; a GameObject takes its children with it.</summary>
		public static void Destroy(Object obj) => Engine.Doom(obj);
		public static Object Instantiate(Object original) => Engine.Clone(original);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if ((object)g != null) g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.Live(type)) return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type) => new List<Object>(Engine.Live(type)).ToArray();
	}
#pragma warning restore CS0660, CS0661
}
