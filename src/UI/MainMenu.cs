/*
 * Main menu buttons that send "input Selected ..." lines to ActionManager and expose the title
 * text. Once UpdateMenu marks the game as started, the start button sends Resume instead of Start,
 * and its label reads Resume.
 */
using Renlavex.Actions;
using Renlavex.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace Renlavex.UI
{
	public class MainMenu : MonoBehaviour
	{
		[SerializeField] private Text title, resume;
		internal bool gameStarted;

		public void OnStart()
		{
            ActionManager.WriteLine("input Selected "+(gameStarted?"Resume":"Start"));
		}

		public void OnCredits()
		{
            ActionManager.WriteLine("input Selected Credits");
        }

		internal string GetTitle()
		{
            return title.text;
        }

		public void OnQuit()
		{
            ActionManager.WriteLine("input Selected Quit");
        }

		internal void SetTitle(string target)
		{
            title.text = target;
        }

		internal void UpdateMenu()
		{
            gameStarted = true;
            resume.text = "Resume";
		}
	}
}
