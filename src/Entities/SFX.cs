using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Renlavex.Entities
{
	/// <summary>
	/// The sound effects the story can play, by name.
	/// </summary>
	public class SFX : MonoBehaviour
	{
		[SerializeField] private List<AudioClip> clips = new List<AudioClip>();

		public bool Contains(string name)
		{
			return clips.Any(z => z && z.name == name);
		}

		public AudioClip Get(string name)
		{
			return clips.FirstOrDefault(z => z && z.name == name);
		}
	}
}
