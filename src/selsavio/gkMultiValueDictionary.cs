/*
 * A dictionary holding a set of values per key: Add puts a value into its key's set, creating the
 * set on first use.
 */
using System.Collections.Generic;

namespace selsavio
{
	public class gkMultiValueDictionary<TKey, TValue> : Dictionary<TKey, HashSet<TValue>>
	{
		// [Methods]
		public void Add(TKey key, TValue value)
		{
			HashSet<TValue> values;
			if (TryGetValue(key, out values) == false)
			{
				values = new HashSet<TValue>();
				base.Add(key, values);
			}
			values.Add(value);
		}
	}
}
