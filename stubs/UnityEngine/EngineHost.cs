// Stands in for the Unity engine: the host side that Unity itself plays. It holds the scene, runs
// frames (Start, Update, invokes, coroutines, LateUpdate, destroys, level loads), and lets the
// example and the tests press keys and clear the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroy_queue = new List<KeyValuePair<Object, float>>();
		internal static string pending_level;
		// The frame is drawn: the coroutines that wait for its end run.
		internal static bool drawn;
		static float fixed_time;
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(System.Type, string), MethodInfo[]> method_cache = new Dictionary<(System.Type, string), MethodInfo[]>();

		/// <summary>Every line printed through Debug, print, OpenURL and the level loads.</summary>
		public static readonly List<string> log = new List<string>();
		/// <summary>The scenes loaded, in order, as Application.LoadLevel / LoadLevelAdditive named them.</summary>
		public static readonly List<string> levels = new List<string>();
		/// <summary>Exceptions thrown by the game's code while the engine called it; Unity logs them and goes on.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();
		/// <summary>Called after a level load has destroyed what was not kept.</summary>
		public static event Action<string> level_loaded;

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			Time.begin_frame(dt);
			Input.begin_frame();
			Network.answer_connect();
			foreach (MonoBehaviour mb in behaviours())
				if (!mb.started && mb.awoken && running(mb)) { mb.started = true; call(mb, "Start"); }
			for (fixed_time += Time.deltaTime; fixed_time >= Time.fixedDeltaTime - 1e-6f; fixed_time -= Time.fixedDeltaTime)
			{
				Time.in_fixed_step = true;
				phase("FixedUpdate");
				step_triggers();
				Time.in_fixed_step = false;
			}
			phase("Update");
			foreach (Invocation inv in invokes.ToList())
			{
				if (!invokes.Contains(inv) || Time.time < inv.due - 1e-5f) continue;
				if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
				if (inv.owner) invoke(inv.owner, inv.method, null, out bool found);
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!c.owner || !c.owner.gameObject.live) c.done = true;
				else if (c.ready) c.step();
			}
			coroutines.RemoveAll(c => c.done);
			phase("LateUpdate");
			phase("OnGUI");
			drawn = true;
			foreach (Coroutine c in coroutines.Where(c => c.end_of_frame).ToList())
				if (c.owner && c.owner.gameObject.live) { c.end_of_frame = false; c.step(); } else c.done = true;
			drawn = false;
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<Object, float> d in destroy_queue.ToList())
				if (Time.time >= d.Value - 1e-5f) { destroy_queue.Remove(d); destroy_now(d.Key); }
			if (pending_level != null) load_level();
		}

		public static void Frames(int count, float dt = 1f / 60f) { for (int i = 0; i < count; i++) Frame(dt); }

		/// <summary>Clears the world: objects, coroutines, invokes, time, input, logs; Random restarts from seed 0; PlayerPrefs are read again from the data folder.</summary>
		public static void Reset(string data_path = null)
		{
			foreach (GameObject go in objects) foreach (Component c in go.components) c.destroyed = true;
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroy_queue.Clear();
			pending_level = null; log.Clear(); levels.Clear(); exceptions.Clear(); touching.Clear(); fixed_time = 0;
			if (data_path != null) Application.data_root = data_path;
			Application.loadedLevelName = "";
			Application.platform = RuntimePlatform.LinuxPlayer;
			Time.reset(); Input.reset(); PlayerPrefs.reset(); Random.reset(0);
			Network.peerType = NetworkPeerType.Disconnected; Network.incomingPassword = ""; Network.answer = null; MasterServer.reset();
			AudioListener.volume = 1f;
			Screen.width = 1280; Screen.height = 720;
		}

		/// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause to every behaviour.</summary>
		public static void Pause(bool pause) { broadcast("OnApplicationPause", pause); }

		/// <summary>The app quits: OnApplicationQuit to every behaviour, then PlayerPrefs are saved.</summary>
		public static void Quit()
		{
			broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>Presses a key for the next frame: GetKeyDown and GetKey answer it then, GetKeyUp the frame after.</summary>
		public static void PressKey(KeyCode key) { Input.taps.Add(key); }

		/// <summary>Sets what Input.GetAxis answers for an axis.</summary>
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

		// A physics step: a trigger collider and a collider whose object has a Rigidbody touch while the
		// body's position lies within the trigger (a sphere of its radius, half a unit for other shapes);
		// both objects get OnTriggerEnter, then OnTriggerStay each step, and OnTriggerExit.
		static void step_triggers()
		{
			List<Collider> colliders = objects.Where(g => g.live).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
				foreach (Collider body in colliders.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject && c.GetComponent<Rigidbody>() != null))
				{
					float extent = trigger is SphereCollider sphere ? sphere.radius : trigger is CapsuleCollider capsule ? capsule.radius : 0.5f;
					if ((body.transform.position - trigger.transform.position).magnitude <= extent) now.Add((trigger, body));
				}
			foreach ((Collider trigger, Collider body) in now)
				foreach (string message in touching.Contains((trigger, body)) ? new[] { "OnTriggerStay" } : new[] { "OnTriggerEnter", "OnTriggerStay" })
					if (trigger && body) { send(trigger.gameObject, message, body); send(body.gameObject, message, trigger); }
			foreach ((Collider trigger, Collider body) in touching)
				if (!now.Contains((trigger, body)) && trigger && body) { send(trigger.gameObject, "OnTriggerExit", body); send(body.gameObject, "OnTriggerExit", trigger); }
			touching.Clear();
			touching.UnionWith(now);
		}

		// A message of the engine's own to every behaviour in the scene (the network messages).
		internal static void broadcast(string name, object value)
		{
			foreach (MonoBehaviour mb in behaviours()) if (running(mb)) invoke(mb, name, value, out bool found);
		}

		// One of the frame's calls to every started behaviour that runs.
		static void phase(string name)
		{
			foreach (MonoBehaviour mb in behaviours()) if (mb.started && running(mb)) call(mb, name);
		}

		static List<MonoBehaviour> behaviours()
		{
			return objects.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool running(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.live; }

		static void load_level()
		{
			string level = pending_level;
			pending_level = null;
			foreach (GameObject go in objects.ToList())
				if (go.in_scene && go.transform.parent == null && !go.keep_on_load) destroy_now(go);
			Application.loadedLevelName = level;
			levels.Add(level);
			Debug.Log("LoadLevel: " + level);
			level_loaded?.Invoke(level);
		}

		internal static void report(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message);
		}

		static MethodInfo[] methods(System.Type type, string name)
		{
			if (method_cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(l => l.GetBaseDefinition() == m.GetBaseDefinition())));
			return method_cache[(type, name)] = list.ToArray();
		}

		// Calls the method by name as Unity's messages do: the overload that fits the value; a coroutine is started.
		internal static object invoke(Component target, string name, object value, out bool found)
		{
			found = false;
			if (!(target is MonoBehaviour mb)) return null;
			MethodInfo[] candidates = methods(target.GetType(), name);
			MethodInfo m = null;
			object[] args = null;
			if (value != null)
			{
				m = candidates.FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(value));
				if (m == null)
				{
					m = candidates.FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsPrimitive && value is IConvertible);
					if (m != null) value = Convert.ChangeType(value, m.GetParameters()[0].ParameterType);
				}
				if (m != null) args = new object[] { value };
			}
			if (m == null) m = candidates.FirstOrDefault(c => c.GetParameters().Length == 0);
			if (m == null && value == null)
			{
				m = candidates.FirstOrDefault();
				if (m != null) { System.Type p = m.GetParameters()[0].ParameterType; args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null }; }
			}
			if (m == null) return null;
			found = true;
			object result;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { report(e); return null; }
			if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator) && name != "GetEnumerator") { mb.StartCoroutine(routine); }
			return result;
		}

		internal static void call(Component target, string name) { invoke(target, name, null, out bool found); }

		internal static bool send(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToList())
			{
				if (c.destroyed) continue;
				invoke(c, name, value, out bool found);
				any |= found;
			}
			return any;
		}

		internal static void destroy_now(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				List<Transform> tree = go.transform.tree().ToList();
				foreach (Transform t in tree)
					foreach (Component c in t.gameObject.components.ToList()) destroy_component(c);
				go.transform.detach();
				foreach (Transform t in tree) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
			}
			else if (obj is Component c && !(obj is Transform))
			{
				destroy_component(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void destroy_component(Component c)
		{
			if (c is Behaviour b && b.enabled && b.awoken && c.gameObject.live) call(c, "OnDisable");
			if (c.awoken) call(c, "OnDestroy");
			c.destroyed = true;
			foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
			invokes.RemoveAll(i => i.owner == c);
		}

		// Instantiate: copies the object with its components and children; references inside the copied
		// tree point at the copies, as in Unity.
		internal static GameObject clone(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = copy_tree(original, parent, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component c && !(c is Transform)) copy_fields(pair.Key, c, map);
			if (root.live)
				foreach (Transform t in root.transform.tree().ToList()) if (t.gameObject.live) t.gameObject.wake();
			return root;
		}

		static GameObject copy_tree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.keep_on_load = false;
			go.transform.reparent(parent);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			if (!original.activeSelf) go.active_self = false;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.attach(go);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform) copy_tree(child.gameObject, go.transform, map);
			return go;
		}

		static void copy_fields(Object from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
			for (System.Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0)) f.SetValue(to, remap(f.GetValue(from), map));
			}
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e) copy.SetValue(remap(e, map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in list) copy.Add(remap(e, map));
				return copy;
			}
			return value;
		}

		/// <summary>Makes a prefab: an asset GameObject outside the scene (no Awake, Update or Find) that Instantiate copies into it.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.is_asset = true;
			return go;
		}
	}
}
