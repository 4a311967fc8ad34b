/*
 * Sends console messages to Unity's log and turns a leading status keyword into a colored
 * rich-text label. Messages that begin with "@" are logged as warnings, and WriteError logs as
 * errors. Only the first component instance to start survives; it persists across scene loads,
 * clears its textbox and hides its panel.
 */
using System;
using System.Diagnostics;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;


namespace Renlavex.Api
{
	internal class InGameConsole : MonoBehaviour
	{
		static InGameConsole singleton;
		[SerializeField]
		internal Text textbox;
		[SerializeField]
		internal Transform panel;

		static Queue textQueue = Queue.Synchronized(new Queue());

		private void OnValidate()
		{
			if (!textbox)
			{
				textbox = GetComponentInChildren<Text>();
			}

			if (!panel)
			{
				panel = transform.Find("Panel");
			}
		}

		void Start()
		{
			// A later instance destroys its own object, so the first one stays the only one.
			if (singleton)
			{
				Destroy(gameObject);
				return;
			}

			singleton = this;
			DontDestroyOnLoad(gameObject);

			textbox.text = "";
			panel.gameObject.SetActive(false);
		}

		void Update()
		{
		}

		internal static void WriteLine(string msg)
		{
			string text = AddColor(msg);
			if (text.StartsWith("@"))
				Debug.LogWarning(text);
			else
				Debug.Log(text);
		}


		private static string AddColor(string message)
		{
			if (message.StartsWith("started"))
			{
				// The keyword sits at index 0 and has the same length as its uppercase label, so
				// "started Walk(a)" becomes the blue label followed by " Walk(a)".
				return "<color=blue>STARTED</color>" + message.Substring(message.IndexOf("started") + "STARTED".Length);
			}

			if (message.StartsWith("failed"))
			{
				return "<color=orange>FAILED</color>" + message.Substring((message.IndexOf("failed")) + "FAILED".Length);
			}

			if (message.StartsWith("succeeded"))
			{
				return "<color=green>SUCCEEDED</color>" + message.Substring((message.IndexOf("succeeded")) + "SUCCEEDED".Length);
			}

			if (message.StartsWith("error"))
			{
				return "<color=red>ERROR</color>" + message.Substring((message.IndexOf("error")) + "ERROR".Length);
			}

			// The earlier checks are case-sensitive, so a message starting "Error in Action"
			// reaches this branch and not the "error" one.
			if (message.StartsWith("Error in Action"))
			{
				return "<color=red>Error in Action </color>" + message.Substring((message.IndexOf("Error in Action")) + "Error in Action".Length);

			}

			return message;
		}

		internal static void WriteError(string message)
		{
			Debug.LogError(message);
		}
	}
}
