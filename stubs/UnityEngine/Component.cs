// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject creating;
		internal bool awoken, notified;

		public Component() { gameObject = creating; }

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Renderer renderer => gameObject.renderer;
		public Collider collider => gameObject.collider;
		public Camera camera => gameObject.camera;
		public AudioSource audio => gameObject.audio;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() where T : Component => gameObject.GetComponents<T>();
		/// <summary>This object and its active descendants, as in Unity 4.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
			Engine.Walk(gameObject, g => list.AddRange(g.GetComponents<T>()), true);
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, parameter, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, options);
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (Engine.defer == 0 && !destroyed) Engine.SyncComp(this, gameObject.live);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => Engine.StartRoutine(this, methodName);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time });
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		public void StopAllCoroutines() => Engine.StopRoutines(this);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal float until;
		internal int lastFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Has no isDone or progress, unlike Unity's; a coroutine yielding one resumes the next frame,
	/// as Engine.Ready treats it like any other value.
	/// </summary>
	public sealed class AsyncOperation : YieldInstruction { }
}
