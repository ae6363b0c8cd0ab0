/*
 * Transform helpers for clearing a parent's children, for instantiating a prefab as a named
 * child and for asking whether a component is present.
 */
using UnityEngine;

namespace ZendaRa
{
	public static class TransformExtension
	{
		/// <summary>
		/// Destroy all immediate children of a transform
		/// </summary>
		/// <param name="trans"></param>
		public static void DestroyChildren(this Transform trans)
		{
			foreach (Transform child in trans)
			{
				// Destroy is deferred to the end of the frame, so the loop can keep enumerating
				// and the children stay counted until then.
				Object.Destroy(child.gameObject);
			}
		}

	    /// <summary>
	    /// Add a new child from prefab and return the pointer
	    /// </summary>
	    /// <param name="trans"></param>
	    /// <param name="prefab"></param>
	    /// <param name="name"></param>
	    /// <returns>pointer to new transform</returns>
	    public static Transform AddChildFromPrefab(this Transform trans, Transform prefab, string name = null)
	    {
	        var result = Object.Instantiate(prefab);
	        // Passing false keeps the prefab's local position, rotation and scale relative to the
	        // new parent.
	        result.SetParent(trans, false);

	        if (name != null)
	        {
	            result.gameObject.name = name;
	        }

	        return result;
	    }

		/// <summary>
		/// Whether the transform's object has a component of type T
		/// </summary>
		public static bool HasComponent<T>(this Transform trans) where T : Component
		{
			return trans.GetComponent<T>() != null;
		}

	}
}
