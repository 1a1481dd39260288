// Stand-in for UnityScript's Array: the push, length and foreach that the scripts in src/ use.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();

		public int length => items.Count;

		public void push(object item) => items.Add(item);

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}
