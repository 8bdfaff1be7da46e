// Stand-in for UnityEngine's GameObject (headless; no rendering).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeField = true, assetRoot, keep;

		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name)
		{
			this.name = name;
			GameObject prev = Component.creating;
			Component.creating = this;
			transform = new Transform();
			Component.creating = prev;
			comps.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => activeField;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; (object)t != null; t = t.parentField)
					if (!t.gameObject.activeField) return false;
				return true;
			}
		}
		internal bool isAsset => transform.root.gameObject.assetRoot;
		/// <summary>In the scene (not an asset), not destroyed, and active in the hierarchy.</summary>
		internal bool live => !destroyed && !isAsset && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (activeField == value) return;
			activeField = value;
			Engine.Sync(this);
		}

		public Component AddComponent(Type type)
		{
			GameObject prev = Component.creating;
			Component.creating = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			finally { Component.creating = prev; }
			c.gameObject = this;
			comps.Add(c);
			Engine.comps.Add(c);
			if (Engine.defer == 0) Engine.SyncComp(c, live);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in comps) if (c is T t) list.Add(t);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component => transform.GetComponentsInChildren<T>();

		/// <summary>The Renderer; an object with a TextMesh but no Renderer gets one on demand.</summary>
		public Renderer renderer
		{
			get
			{
				Renderer r = GetComponent<Renderer>();
				if ((object)r == null && (object)GetComponent<TextMesh>() != null) r = AddComponent<MeshRenderer>();
				return r;
			}
		}
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, value, options, false);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, options, false);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, parameter, options, true);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, options, true);

		public static GameObject Find(string name)
		{
			// A name containing '/' is matched whole against each object's name here, whereas
			// Unity's GameObject.Find walks it as a hierarchy path.
			foreach (GameObject g in Engine.objects) if (g.name == name && g.live) return g;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			// Any tag is accepted here and an unknown one gives null, whereas Unity throws when
			// the tag is not defined.
			foreach (GameObject g in Engine.objects) if (g.tag == tag && g.live) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	}
}
