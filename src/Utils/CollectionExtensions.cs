using System.Collections.Generic;

namespace Alsanor.Utils
{
	/// <summary>
	/// List and dictionary helpers; random picks use the engine's Random.
	/// </summary>
	public static class CollectionExtensions
	{
		/// <summary>
		/// Shuffles the list in place (Fisher-Yates).
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}

		/// <summary>
		/// One element picked at random; an empty list gives the default value.
		/// </summary>
		public static T Random<T>(this IList<T> list)
		{
			return list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)];
		}

		/// <summary>
		/// Adds the key with the given value unless it is already there.
		/// </summary>
		public static void EnsureValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			if (!dictionary.ContainsKey(key))
				dictionary[key] = value;
		}
	}
}
