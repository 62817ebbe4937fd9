// Stand-in for UnityScript's Array (UnityScript.Lang), whose runtime is not served here: a small
// working list with the members Controller uses.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object>();

		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } }
		public void Add (object value) { items.Add(value); }
		public void Clear () { items.Clear(); }
	}
}
