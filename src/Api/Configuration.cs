using System;

using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;


namespace Renlavex.Api
{
	internal static class Configuration
	{
		public const string shellScriptArgument = "em_path";

		static Text _status;


		internal static string ExperienceManagerMode { get; private set; }

		internal static string ExperienceManagerExecutable { get; private set; }

		internal static string ExperienceManagerArguments { get; private set; }


		/// <summary>
		/// Reads the Configuration file.
		/// If no configuration file can be found, an exception is thrown.
		/// </summary>
		internal static void Read()
		{
			JSONNode config = null;

			// A config.json in the working directory takes precedence over the Resources copy, and
			// any read or parse error becomes one generic exception.
			try
			{
				// if there's a config json file in directory, use that
				if(System.IO.File.Exists("config.json"))
				{
					config = JSON.Parse(System.IO.File.ReadAllText("config.json"));
				}
				else
				{
					// if not, use the one in the Resources folder
					var configFile = Resources.Load("config") as TextAsset;
					if (configFile != null)
					{
						config = JSON.Parse(configFile.text);
					}
				}
			}
			catch (Exception)
			{
				throw new Exception("An error occured while parsing the configuration file.");
			}

			//Throws exception if no configuration file found.
			if (config == null)
				throw new Exception("No configuration file was found.");

			//Sets the run configuration
			ExperienceManagerMode = config["experience_manager_mode"];

			//Adds the arguments to the Initial and Replay configuration
			ExperienceManagerExecutable = config[shellScriptArgument];
			ExperienceManagerArguments = config["experience_manager_arguments"];
		}


		private static Text status
		{
			get
			{
				if (_status == null)
				{
					// Looked up once and cached, so a scene object named Status with a Text
					// component must exist before the first status call.
					_status = GameObject.Find("Status").GetComponent<Text>();
				}

				return _status;
			}
		}


		private static void SetStatus(string message)
		{
			status.text = message;
		}


		internal static void AddStatus(string message)
		{
			status.text += message;
		}


		internal static void RemoveStatus(string message)
		{
			// Removes every occurrence of the message, not only the last one added.
			status.text = status.text.Replace(message, "");
		}
	}
}
