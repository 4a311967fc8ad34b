/*
 * Routes an animation event to one pending callback: AddEvent points the event at NewEvent and
 * stores the callback, replacing any earlier one, and NewEvent runs it once and clears it.
 */
using Renlavex.Controls;
using Renlavex.Extensions;
using System;
using System.Linq;
using UnityEngine;

namespace Renlavex.Entities
{
	public class AnimEvent : MonoBehaviour
	{
		Action onEvent;

		public delegate void AEvent();

		public void NewEvent()
		{
			if (onEvent != null)
			{
				onEvent();
				onEvent = default;
			}
		}

		public void AddEvent(AnimationEvent evt, string clipName, Action result)
		{
			evt.functionName = "NewEvent";
			onEvent = result;
			var c= GetComponent<Animator>().GetAnimationClip(clipName);
			// A clip gets at most one event per string parameter, so repeated calls don't stack
			// duplicate events.
			if (!c.events.Any(z => z.stringParameter.Equals(evt.stringParameter)))
				c.AddEvent(evt);
		}
	}
}
