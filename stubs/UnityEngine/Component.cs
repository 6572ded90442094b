// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour with their messages, coroutines and invokes.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject _game_object;
		internal bool awoken;

		internal void attach(GameObject go) { _game_object = go; }

		internal virtual void wake()
		{
			if (!awoken) { awoken = true; EngineHost.call(this, "Awake"); }
		}

		public GameObject gameObject { get { return _game_object; } }
		public Transform transform { get { return _game_object.transform; } }
		public override string name { get { return _game_object.name; } set { _game_object.name = value; } }
		public string tag { get { return _game_object.tag; } set { _game_object.tag = value; } }

		public Renderer renderer { get { return _game_object.renderer; } }
		public AudioSource audio { get { return _game_object.audio; } }
		public Camera camera { get { return _game_object.camera; } }
		public Animation animation { get { return _game_object.animation; } }
		public Rigidbody rigidbody { get { return _game_object.rigidbody; } }
		public NetworkView networkView { get { return _game_object.networkView; } }
		public Collider collider { get { return _game_object.collider; } }

		public Component GetComponent(System.Type type) { return _game_object.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _game_object.GetComponent<T>(); }
		public Component GetComponent(string type) { return _game_object.GetComponent(type); }
		public Component[] GetComponentsInChildren(System.Type type) { return _game_object.GetComponentsInChildren(type); }
		public Component GetComponentInChildren(System.Type type) { return _game_object.GetComponentInChildren(type); }

		public void SendMessage(string methodName) { _game_object.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _game_object.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { _game_object.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _game_object.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { _game_object.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { _game_object.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { _game_object.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { _game_object.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!awoken || !gameObject.live) return;
				EngineHost.call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal override void wake()
		{
			base.wake();
			if (_enabled && gameObject.live) EngineHost.call(this, "OnEnable");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		/// <summary>
		/// The routine starts and runs its first step even when the object is inactive, where Unity
		/// refuses with an error. The frame loop then ends it at the next frame if the object is
		/// still not live.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			EngineHost.coroutines.Add(c);
			c.step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = EngineHost.invoke(this, methodName, value, out bool found);
			if (!(result is IEnumerator routine))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			Coroutine c = StartCoroutine(routine);
			c.method_name = methodName;
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineHost.coroutines.Where(c => c.owner == this && c.method_name == methodName)) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineHost.coroutines.Where(c => c.owner == this)) c.done = true;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public bool IsInvoking(string methodName) { return EngineHost.invokes.Any(i => i.owner == this && i.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method_name;
		internal bool done;
		internal int frame = -1;
		internal bool end_of_frame;
		float wait_until;
		Coroutine wait_for;
		readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool ready { get { return !done && !end_of_frame && frame != Time.frameCount && Time.time >= wait_until - 1e-5f && (wait_for == null || wait_for.done); } }

		internal void step()
		{
			frame = Time.frameCount;
			wait_for = null;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { EngineHost.report(e); done = true; return; }
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is WaitForSeconds w) wait_until = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) end_of_frame = true;
				else if (y is Coroutine other) wait_for = other;
				return;
			}
		}
	}
}
