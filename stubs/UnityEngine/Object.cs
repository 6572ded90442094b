// Stands in for the Unity engine: Object, the base of scene objects and assets (null-like once destroyed, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int next_id;
		internal bool destroyed;
		readonly int instance_id = ++next_id;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return instance_id; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool a_dead = !a, b_dead = !b;
			if (a_dead || b_dead) return a_dead && b_dead;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o)
		{
			if (o is Object other) return this == other;
			return o == null && !this;
		}

		public override int GetHashCode() { return instance_id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) EngineHost.destroy_queue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) { if (obj) EngineHost.destroy_now(obj); }

		// The live objects of the scene of that type (GameObjects, or components).
		public static Object[] FindObjectsOfType(System.Type type)
		{
			IEnumerable<GameObject> live = EngineHost.objects.Where(g => g.live);
			if (type == typeof(GameObject)) return live.ToArray();
			return live.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public static Object FindObjectOfType(System.Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep_on_load = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return EngineHost.clone(go, null);
			if (original is Component c) return EngineHost.clone(c.gameObject, null).GetComponent(c.GetType());
			// MemberwiseClone copies every field, so the copy keeps the original's instance ID and
			// hash code and shares its lists and arrays, while Unity gives a clone a new instance
			// ID and copies its serialized fields.
			Object copy = (Object)original.MemberwiseClone();
			copy._name = original._name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
			if (go) { go.transform.position = position; go.transform.rotation = rotation; }
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public System.Type m_Type0;
		public RequireComponent(System.Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
