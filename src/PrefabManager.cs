using UnityEngine;

namespace Renlavex
{
	/// <summary>
	/// The prefabs the story creates from: places, body types, items, effects and UI buttons, by name.
	/// </summary>
	public static class PrefabManager
	{
		/// <summary>
		/// The prefab of that name, or null when there is none.
		/// </summary>
		public static GameObject Get(string name)
		{
			return Resources.Load<GameObject>(name);
		}
	}
}
