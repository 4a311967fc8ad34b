/*
 * Plays a clip from its list through a Sound found in a parent: the serialized index on enable, or
 * any index through Play.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Renlavex.Entities
{
	public class PlaySound : MonoBehaviour
	{
		public int index;

		[SerializeField] private Sound sound;

		[SerializeField] private List<AudioClip> clips = new List<AudioClip>();

		private void OnValidate()
		{
			if (!sound)
				sound = GetComponentInParent<Sound>();
		}

		public void Play(int index)
		{
			sound?.Play(clips[index], false);
		}

		private void OnEnable()
		{
			sound?.Play(clips[index], false);
		}
	}
}
