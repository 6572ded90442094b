// Stands in for the Unity engine: GameObject, holding components, active state, tags and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep_on_load;
		internal bool is_asset;
		internal bool active_self = true;
		Transform _transform;

		/// <summary>
		/// Any integer is kept here, while Unity accepts only layers 0 to 31 and logs an error for
		/// any other value.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string can be set as the tag in this stub, while Unity throws when the tag is not
		/// one defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params System.Type[] components)
		{
			this.name = name;
			_transform = new Transform();
			_transform.attach(this);
			this.components.Add(_transform);
			EngineHost.objects.Add(this);
			foreach (System.Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy { get { return active_self && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); } }
		internal bool in_scene { get { return !destroyed && !_transform.root.gameObject.is_asset; } }
		internal bool live { get { return in_scene && activeInHierarchy; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			if (value == active_self) return;
			List<GameObject> tree = _transform.tree().Select(t => t.gameObject).ToList();
			List<bool> before = tree.Select(g => g.live).ToList();
			active_self = value;
			for (int i = 0; i < tree.Count; i++)
			{
				if (before[i] == tree[i].live) continue;
				if (tree[i].live) tree[i].wake();
				else foreach (Behaviour b in tree[i].components.OfType<Behaviour>().ToList()) if (b.enabled) EngineHost.call(b, "OnDisable");
			}
		}

		internal void wake()
		{
			foreach (Component c in components.ToList())
			{
				if (!live) return;
				c.wake();
			}
		}

		public Component AddComponent(System.Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.attach(this);
			components.Add(c);
			if (live) c.wake();
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public Component GetComponentInChildren(System.Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }

		public Component[] GetComponentsInChildren(System.Type type)
		{
			return _transform.tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
		}

		public Component[] GetComponents(System.Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = EngineHost.send(this, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool found = false;
			foreach (Transform t in _transform.tree().ToList())
				if (t.gameObject.activeInHierarchy) found |= EngineHost.send(t.gameObject, methodName, parameter);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.objects.ToList())
			{
				if (!go.live || go.name != path[0] || (name.StartsWith("/") && go.transform.parent != null)) continue;
				if (path.Length == 1) return go;
				Transform found = go.transform.Find(string.Join("/", path, 1, path.Length - 1));
				if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		/// <summary>
		/// A tag that no object carries just gives an empty array here, and null from FindWithTag,
		/// whereas Unity throws for a tag not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.objects.Where(g => g.live && g.tag == tag).ToArray(); }
	}
}
