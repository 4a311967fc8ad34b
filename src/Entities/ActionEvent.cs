/*
 * Runs the stored callback once on enable, clears it, then deactivates itself.
 */
using System;
using UnityEngine;

namespace Renlavex.Entities
{
	public class ActionEvent : MonoBehaviour
	{
		internal Action action;

		private void OnEnable()
		{
			action?.Invoke();
			action = null;
			gameObject.SetActive(false);
		}
	}
}
