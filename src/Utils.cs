/*
 * Destroys a transform's children and shuffles lists in place with Unity's random generator.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Utils {
	public static void DeleteChildren(Transform transform) {
		foreach (Transform child in transform) {
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Shuffles the list in place.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			// The int overload of Random.Range excludes its upper bound, so j lies in 0..i
			// inclusive.
			int j = Random.Range(0, i + 1);
			T item = list[i];
			list[i] = list[j];
			list[j] = item;
		}
	}
}
