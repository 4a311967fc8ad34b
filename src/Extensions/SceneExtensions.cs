using System.Collections.Generic;
using System.Linq;
using Renlavex.Entities;
using UnityEngine;

namespace Renlavex.Extensions
{
	/// <summary>
	/// What the scripts share on the scene: objects by name below another, Limbo, what a focus camera renders,
	/// an animator's clips. (The look-ups of an object's entity parts are in <see cref="EntityExtensions"/>.)
	/// </summary>
	public static class SceneExtensions
	{
		/// <summary>
		/// The layer an entity is on while its focus camera renders it; that camera renders nothing else.
		/// </summary>
		internal const string FocusLayer = "Focus";

		/// <summary>
		/// Sends the object to Limbo, where the entities that are in no place wait.
		/// </summary>
		public static void Banish(this GameObject gameObject)
		{
			gameObject.transform.SetParent(Place.Limbo.transform, false);
			gameObject.transform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// The object itself or the nearest one below it with that name; a name ending in * is a prefix.
		/// </summary>
		public static GameObject FindRecursive(this GameObject gameObject, string name)
		{
			var found = Search(gameObject.transform, name, true);
			return found ? found.gameObject : null;
		}

		/// <summary>
		/// The objects with those names below this one, in the order asked (null where there is none).
		/// </summary>
		public static GameObject[] Find(this GameObject gameObject, params string[] names)
		{
			return names.Select(name => Search(gameObject.transform, name, false)).Select(z => z ? z.gameObject : null).ToArray();
		}

		/// <summary>
		/// A child by name or, when recursive, the nearest object below with that name.
		/// </summary>
		public static Transform Find(this Transform transform, string name, bool recursive)
		{
			return recursive ? Search(transform, name, false) : transform.Find(name);
		}

		public static IEnumerable<Transform> Children(this Transform transform)
		{
			var children = new List<Transform>();
			for (int i = 0; i < transform.childCount; i++)
			{
				children.Add(transform.GetChild(i));
			}
			return children;
		}

		/// <summary>
		/// Before a focus camera renders the entity: its objects go on the focus layer, the only one that camera sees.
		/// </summary>
		public static void AdjustFocus(this GameObject gameObject, RenderTexture render, bool left)
		{
			SetLayer(gameObject.transform, LayerMask.NameToLayer("Default"), LayerMask.NameToLayer(FocusLayer));
		}

		/// <summary>
		/// After the focus camera has rendered: the entity's objects go back from the focus layer to the given one.
		/// </summary>
		public static void ClearFocus(this GameObject gameObject, int layer = 0)
		{
			SetLayer(gameObject.transform, LayerMask.NameToLayer(FocusLayer), layer);
		}

		/// <summary>
		/// The clip of that name among those the animator's controller plays, or null.
		/// </summary>
		public static AnimationClip GetAnimationClip(this Animator animator, string name)
		{
			return animator.runtimeAnimatorController.animationClips.FirstOrDefault(z => z.name == name);
		}

		static Transform Search(Transform root, string name, bool includeRoot)
		{
			bool prefix = name.EndsWith("*");
			string start = prefix ? name.Substring(0, name.Length - 1) : name;

			var queue = new Queue<Transform>();
			if (includeRoot)
				queue.Enqueue(root);
			else
				Enqueue(queue, root);

			while (queue.Count > 0)
			{
				var transform = queue.Dequeue();
				if (prefix ? transform.name.StartsWith(start) : transform.name == name)
					return transform;
				Enqueue(queue, transform);
			}
			return null;
		}

		static void Enqueue(Queue<Transform> queue, Transform parent)
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				queue.Enqueue(parent.GetChild(i));
			}
		}

		static void SetLayer(Transform transform, int from, int to)
		{
			if (transform.gameObject.layer == from)
				transform.gameObject.layer = to;

			for (int i = 0; i < transform.childCount; i++)
			{
				SetLayer(transform.GetChild(i), from, to);
			}
		}
	}
}
