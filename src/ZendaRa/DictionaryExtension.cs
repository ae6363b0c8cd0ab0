/*
 * Chainable add helpers. TryAdd keeps any existing value for a key, AddOrReplace overwrites it,
 * and both return the same dictionary.
 */
using System.Collections.Generic;

namespace ZendaRa
{
	public static class DictionaryExtension
	{
		//Add a key to the dictionary without risking a key already exists exception being thrown
		public static Dictionary<TKey, TValue> TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
		{
			if (!dict.ContainsKey(key))
			{
				dict.Add(key, value);
			}
			return dict;
		}

		public static Dictionary<TKey, TValue> AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
		{
			// The indexer inserts a missing key and overwrites a present one, and throws in
			// neither case.
			dict[key] = value;
			return dict;
		}
	}
}
