/*
 * Extension methods that return one component of a GameObject or Transform through GetComponent,
 * so a missing one gives Unity's null. Only the object itself is searched, not its parents or
 * children; PositionObject relies on this to test what a destination is.
 */
using Renlavex.Entities;
using UnityEngine;

namespace Renlavex
{
	/// <summary>
	/// The entity parts an object carries, or null: seen from everywhere in Renlavex, as the entities' own scripts
	/// call them without using Renlavex.Extensions.
	/// </summary>
	public static class EntityExtensions
	{
		/// <summary>
		/// GetComponent also matches subclasses, so this returns a Character, Item or Furniture as
		/// well.
		/// </summary>
		public static Entity Entity(this GameObject gameObject)
		{
			return gameObject.GetComponent<Entity>();
		}

		public static Entity Entity(this Transform transform)
		{
			return transform.GetComponent<Entity>();
		}

		public static Character Character(this GameObject gameObject)
		{
			return gameObject.GetComponent<Character>();
		}

		public static Character Character(this Transform transform)
		{
			return transform.GetComponent<Character>();
		}

		public static Item Item(this GameObject gameObject)
		{
			return gameObject.GetComponent<Item>();
		}

		public static Furniture Furniture(this GameObject gameObject)
		{
			return gameObject.GetComponent<Furniture>();
		}

		public static Interactable Interactable(this GameObject gameObject)
		{
			return gameObject.GetComponent<Interactable>();
		}

		public static Interactable Interactable(this Transform transform)
		{
			return transform.GetComponent<Interactable>();
		}

		public static Place Place(this GameObject gameObject)
		{
			return gameObject.GetComponent<Place>();
		}

		public static Position Position(this Transform transform)
		{
			return transform.GetComponent<Position>();
		}
	}
}
