// Stand-in for the Unity player loop: frames, lifecycle messages, SendMessage, scenes, prefabs, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	/// <summary>Driven by the host: register scenes, load one, then Step() frame by frame.</summary>
	public static class Engine
	{
		/// <summary>Game time per frame (seconds).</summary>
		public static float frameTime = 1f / 30f;
		/// <summary>Exceptions thrown by game code during messages, invokes and coroutines (each also printed to stderr).</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<(Type, string, bool, Type), MethodInfo> methods = new Dictionary<(Type, string, bool, Type), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		internal static int defer, frame;
		static bool inStep;
		static int pendingLevel = -1;

		internal class Invocation { public MonoBehaviour owner; public string method; public float due; }

		/// <summary>Scene index = registration order. The builder creates the scene's objects; Awake/OnEnable follow when it returns.</summary>
		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
		public static void ClearScenes() => scenes.Clear();

		/// <summary>An asset root: it and everything parented under it get no messages and are never found.</summary>
		public static GameObject NewPrefab(string name) => new GameObject(name) { assetRoot = true };

		public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }
		public static void Run(float seconds) => Frames((int)Math.Ceiling(seconds / frameTime - 1e-3));

		public static void Step()
		{
			bool downloading;
			lock (WWW.pending) downloading = WWW.pending.Count > 0;
			if (downloading) Thread.Sleep(TimeSpan.FromSeconds(frameTime));
			inStep = true;
			try
			{
				frame++;
				// Game time advances by a fixed frameTime each step, scaled by timeScale, whereas
				// Unity measures the real time between frames.
				Time.deltaTime = frameTime * Time.timeScale;
				Time.time += Time.deltaTime;
				foreach (Component c in comps.ToArray())
					if (c is MonoBehaviour m && !m.started && m.notified && !m.destroyed) { m.started = true; Call(m, "Start"); }
				// No FixedUpdate or physics step runs here, while Unity calls FixedUpdate on its
				// own fixed clock before Update.
				Each("Update", true);
				foreach (Invocation i in invokes.OrderBy(i => i.due).ToArray())
					if (i.due <= Time.time + 1e-4f && invokes.Remove(i) && !i.owner.destroyed && !Call(i.owner, i.method))
						Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				foreach (Coroutine co in routines.ToArray())
				{
					if (co.owner.destroyed) { co.done = true; routines.Remove(co); }
					else if (!co.done && co.lastFrame < frame && Ready(co)) Advance(co);
				}
				GoTween.Advance(Time.deltaTime);
				Each("LateUpdate", true);
				GUI.BeginPass();
				// OnGUI runs once per frame here, while Unity calls it once for each GUI event,
				// such as layout and repaint.
				Each("OnGUI", false);
				GUI.EndPass();
				while (doomed.Count > 0)
				{
					Object[] list = doomed.ToArray();
					doomed.Clear();
					foreach (Object o in list) Kill(o);
				}
				Purge();
				if (pendingLevel >= 0)
				{
					int level = pendingLevel;
					pendingLevel = -1;
					Load(level);
				}
			}
			finally { inStep = false; Input.EndFrame(); }
		}

		/// <summary>Destroys every object (no messages) and clears timers, coroutines, tweens, input, GUI and time; scenes stay.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear(); comps.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); errors.Clear();
			GoTween.all.Clear();
			lock (WWW.pending) WWW.pending.Clear();
			Input.EndFrame();
			GUI.Clear();
			Application.openedURLs.Clear();
			Time.time = Time.deltaTime = Time.levelStart = 0;
			frame = defer = 0;
			pendingLevel = -1;
		}

		static void Each(string message, bool started)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour m && m.notified && (m.started || !started) && !m.destroyed) Call(m, message);
		}

		internal static AsyncOperation RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) Debug.LogError("Level " + index + " couldn't be loaded");
			else if (inStep) pendingLevel = index;
			else Load(index);
			return new AsyncOperation();
		}
		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

		static void Load(int index)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && (object)g.transform.parentField == null && !g.assetRoot && !g.keep) KillTree(g);
			Purge();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			Time.levelStart = Time.time;
			defer++;
			try { scenes[index].build(); }
			finally { defer--; }
			foreach (GameObject g in objects.ToArray()) if ((object)g.transform.parentField == null) Sync(g);
			foreach (GameObject g in objects.ToArray())
				if (g.live) foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) Call(m, "OnLevelWasLoaded", index, true);
		}

		/// <summary>Brings every component under g in line with its state: Awake, OnEnable, OnDisable.</summary>
		internal static void Sync(GameObject g)
		{
			if (defer > 0 || g.destroyed) return;
			bool live = g.live;
			foreach (Component c in g.comps.ToArray()) SyncComp(c, live);
			foreach (Transform t in g.transform.children.ToArray()) Sync(t.gameObject);
		}

		internal static void SyncComp(Component c, bool live)
		{
			if (c.destroyed) return;
			MonoBehaviour m = c as MonoBehaviour;
			if (live)
			{
				if (!c.awoken) { c.awoken = true; if (m != null) Call(m, "Awake"); }
				bool on = c is Behaviour b && b.enabledField && !c.destroyed && c.gameObject.live;
				if (on && !c.notified) { c.notified = true; if (m != null) Call(m, "OnEnable"); }
				else if (!on && c.notified) { c.notified = false; if (m != null) Call(m, "OnDisable"); }
			}
			else
			{
				if (c.notified) { c.notified = false; if (m != null) Call(m, "OnDisable"); }
				if (m != null) StopRoutines(m);
			}
		}

		internal static void Doom(Object o)
		{
			if ((object)o != null && !o.destroyed) doomed.Add(o);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			// Destroying a Transform is ignored without a message; Unity also refuses but logs an
			// error.
			if (o is GameObject g) { g.transform.parentField?.children.Remove(g.transform); KillTree(g); }
			else if (o is Component c) { if (c is Transform) return; KillComp(c); c.gameObject.comps.Remove(c); }
			else o.destroyed = true;
		}

		static void KillTree(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) KillComp(c);
			foreach (Transform t in g.transform.children.ToArray()) KillTree(t.gameObject);
			g.destroyed = true;
		}

		static void KillComp(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour m)
			{
				if (m.notified) { m.notified = false; Call(m, "OnDisable"); }
				if (m.awoken) Call(m, "OnDestroy");
			}
			c.destroyed = true;
		}

		static void Purge()
		{
			objects.RemoveAll(g => g.destroyed);
			comps.RemoveAll(c => c.destroyed);
			routines.RemoveAll(co => co.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (GameObject g in objects)
			{
				if (!g.live) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Walk(GameObject g, Action<GameObject> visit, bool descend)
		{
			visit(g);
			if (descend) foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.activeField) Walk(t.gameObject, visit, true);
		}

		internal static void Send(GameObject g, string name, object value, SendMessageOptions options, bool broadcast)
		{
			if (!g.live) return;
			int receivers = 0;
			Walk(g, o =>
			{
				foreach (Component c in o.comps.ToArray())
					if (c is MonoBehaviour m && !m.destroyed && Call(m, name, value, value != null)) receivers++;
			}, broadcast);
			if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>Calls a method by name (any access, declared or inherited); an IEnumerator result runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour m, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo mi = Method(m.GetType(), name, hasArg, arg?.GetType());
			if (mi == null) return false;
			if (Run(m, mi, arg) is IEnumerator e) StartRoutine(m, e);
			return true;
		}

		internal static object Run(object target, MethodInfo mi, object arg)
		{
			try
			{
				ParameterInfo[] ps = mi.GetParameters();
				return mi.Invoke(target, ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) });
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) { Report(e); }
			return null;
		}

		static object Convert(object v, Type t)
		{
			if (v == null || t.IsInstanceOfType(v) || !(v is IConvertible)) return v;
			if (t.IsEnum) return Enum.ToObject(t, v);
			return t.IsPrimitive || t == typeof(string) ? System.Convert.ChangeType(v, t) : v;
		}

		static void Report(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		/// <summary>Prefers a one-parameter method when there is an argument (one whose parameter takes the argument's type first), a parameterless one when not; else the other.</summary>
		internal static MethodInfo Method(Type type, string name, bool hasArg, Type argType = null)
		{
			if (methods.TryGetValue((type, name, hasArg, argType), out MethodInfo found)) return found;
			for (int pass = 0; pass < 3 && found == null; pass++)
			{
				int want = (hasArg ? 1 : 0) ^ (pass == 2 ? 1 : 0);
				for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length == want && !mi.ContainsGenericParameters
							&& (pass > 0 || want == 0 || argType == null || mi.GetParameters()[0].ParameterType.IsAssignableFrom(argType))) { found = mi; break; }
			}
			return methods[(type, name, hasArg, argType)] = found;
		}

		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = m, routine = routine };
			if (routine == null) { co.done = true; return co; }
			routines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartRoutine(MonoBehaviour m, string name)
		{
			MethodInfo mi = Method(m.GetType(), name, false);
			if (mi == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return new Coroutine { owner = m, done = true }; }
			return StartRoutine(m, Run(m, mi, null) as IEnumerator);
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = frame;
			bool more = false;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); }
			if (!more) { co.done = true; routines.Remove(co); return; }
			co.waitFor = co.routine.Current;
			if (co.waitFor is WaitForSeconds w) co.until = Time.time + w.seconds;
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case WaitForSeconds _: return Time.time >= co.until - 1e-4f;
				case WWW w: return w.isDone;
				// Any other yield resumes on the next frame, so yielding a Coroutine does not wait
				// for it to finish as it does in Unity.
				default: return true;
			}
		}

		internal static void StopRoutines(MonoBehaviour m)
		{
			foreach (Coroutine co in routines) if (ReferenceEquals(co.owner, m)) co.done = true;
			routines.RemoveAll(co => co.done);
		}

		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// Only GameObjects and components are copied; any other Object comes back as the same
			// instance, whereas Unity's Instantiate clones it.
			if ((object)src == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root;
			defer++;
			try
			{
				root = CopyTree(src, null, map);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map.ToArray())
					if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map, 0);
			}
			finally { defer--; }
			Sync(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeField = s.activeField };
			Transform st = s.transform, t = g.transform;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localEulerAngles = st.localEulerAngles;
			if ((object)parent != null) { t.parentField = parent; parent.children.Add(t); }
			map[s] = g;
			map[st] = t;
			foreach (Component c in s.comps) if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
			foreach (Transform child in st.children) CopyTree(child.gameObject, t, map);
			return g;
		}

		/// <summary>Copies what Unity serializes: public and [SerializeField] fields of serializable types.</summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case string _: return v;
				case Object o: return map.TryGetValue(o, out Object r) ? r : o;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
					return na;
				case IList l:
					IList nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object x in l) nl.Add(CopyValue(x, map, depth));
					return nl;
			}
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (depth > 7) return null;
			object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, map, depth + 1);
			return n;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serialized(f.FieldType))
						list.Add(f);
			return fields[type] = list.ToArray();
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
			return Plain(t);
		}

		static bool Plain(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
				&& !(t.Namespace ?? "").StartsWith("System") && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}
	}
}
