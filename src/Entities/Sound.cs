using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Renlavex.Entities
{
	/// <summary>
	/// Plays sounds from its object (the camera for music and sound effects, a character for its own):
	/// each clip on an audio source of its own, so that they can play together.
	/// </summary>
	public class Sound : MonoBehaviour
	{
		private List<AudioSource> sources = new List<AudioSource>();

		public void Play(AudioClip clip, bool repeat)
		{
			var source = sources.FirstOrDefault(z => z && !z.isPlaying);

			if (!source)
			{
				source = gameObject.AddComponent<AudioSource>();
				sources.Add(source);
			}

			source.clip = clip;
			source.loop = repeat;
			source.Play();
		}

		public void Stop()
		{
			foreach (var source in sources.Where(z => z))
			{
				source.Stop();
			}
		}

		/// <summary>
		/// Stops the clip of that name.
		/// </summary>
		/// <returns>Whether it was playing</returns>
		public bool Stop(string name)
		{
			var playing = sources.Where(z => z && z.isPlaying && z.clip && z.clip.name == name).ToList();

			foreach (var source in playing)
			{
				source.Stop();
			}

			return playing.Count > 0;
		}
	}
}
