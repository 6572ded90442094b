// Stands in for the UnityScript runtime that the decompiled scripts call (shipped with the Unity engine).
using System;
using System.Collections;

namespace UnityScript.Lang
{
	// UnityScript's growable Array of untyped elements.
	public class Array : IEnumerable
	{
		readonly System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();

		public Array() { }
		public Array(params object[] values) { items.AddRange(values); }

		public static implicit operator Array(UnityEngine.Object[] values) { return new Array(values); }

		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public int length { get { return items.Count; } }
		public void Add(object value) { items.Add(value); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, System.Globalization.CultureInfo.InvariantCulture); }
	}
}
