/*
 * Two-level dictionary whose outer indexer creates an empty inner dictionary on first access, so
 * callers can write straight into it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1,T2,T3> : Dictionary<T1, Dictionary<T2,T3>> {
	public MultiKeyDictionary () : base() {}

	/// <summary>
	/// Hides the base indexer only when accessed through this type.
	/// </summary>
	public new Dictionary<T2,T3> this[T1 key] {
		get {
			if(!ContainsKey(key))
				Add(key, new Dictionary<T2, T3>());

			Dictionary<T2,T3> innerDictionary ;
			TryGetValue(key, out innerDictionary);
			return innerDictionary;
		}
	}

	/// <summary>
	/// Checks both levels without creating inner dictionaries.
	/// </summary>
	public bool ContainsKey(T1 key1, T2 key2){
		Dictionary<T2,T3> innerDictionary;
		TryGetValue(key1, out innerDictionary);
		if(innerDictionary == null) return false;
		return innerDictionary.ContainsKey(key2);
	}
}
