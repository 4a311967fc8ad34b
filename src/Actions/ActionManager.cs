/*
 * Connects the game to an experience manager and runs the actions it asks for. Start reads the
 * configuration and opens the channel: outgoing lines go through send, and incoming ones land in
 * received. Update drains that queue on the main thread, turning start and stop lines into
 * actions, then updates the actions that were already running. Run wraps each Start, Update and
 * Stop call and sends one succeeded or failed answer when an action ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Renlavex.Api;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Renlavex.Actions
{
	/// <summary>
	/// Runs the game: takes the experience manager's lines, starts, updates and stops actions, and answers them.
	/// </summary>
	public class ActionManager : MonoBehaviour
	{
		static ActionManager instance;
		/// <summary>
		/// Filled by a reader thread or by Receive and drained on the main thread in Update, hence
		/// the concurrent queue.
		/// </summary>
		static ConcurrentQueue<string> received = new ConcurrentQueue<string>();
		/// <summary>
		/// A no-op until Open picks the channel.
		/// </summary>
		static System.Action<string> send = line => { };

		public static bool Started;
		public static int locations;

		ActionParser parser = new ActionParser();
		List<Action> running = new List<Action>();

		void Awake()
		{
			instance = this;
			Started = false;
			locations = 0;
			received = new ConcurrentQueue<string>();
		}

		void Start()
		{
			try
			{
				Configuration.Read();
				// A failure here, including an unknown mode, quits with exit code 1 before any
				// action type is registered.
				Open(Configuration.ExperienceManagerMode, Configuration.ExperienceManagerExecutable, Configuration.ExperienceManagerArguments);
			}
			catch (Exception e)
			{
				InGameConsole.WriteError(e.Message);
				Application.Quit(1);
				return;
			}

			foreach (var type in typeof(Action).Assembly.GetTypes().Where(IsAction))
				parser.Register(type);
		}

		/// <summary>
		/// Accepts concrete subclasses of Action with a public constructor taking no parameters or
		/// exactly one string[].
		/// </summary>
		static bool IsAction(Type type)
		{
			return typeof(Action).IsAssignableFrom(type) && !type.IsAbstract
				&& type.GetConstructors().Any(c => c.GetParameters().Length == 0
					|| c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType == typeof(string[]));
		}

		/// <summary>
		/// Opens the channel to the experience manager of the configured mode.
		/// </summary>
		static void Open(string mode, string path, string arguments)
		{
			// The in-process modes answer through Console.Send and build their manager from the
			// arguments; external uses standard streams, the game's own when no executable is set.
			switch (mode)
			{
				case "builtin":
					send = ConsoleExperienceManager.Console.Send;
					new ConsoleExperienceManager.BuiltInCommunication(arguments);
					break;
				case "test":
					send = ConsoleExperienceManager.Console.Send;
					new Test(arguments);
					break;
				case "replay":
					send = ConsoleExperienceManager.Console.Send;
					new Replay(arguments);
					break;
				case "external":
					if (string.IsNullOrEmpty(path))
					{
						send = line => { System.Console.Out.WriteLine(line); System.Console.Out.Flush(); };
						Listen(System.Console.In);
					}
					else
					{
						var process = Process.Start(new ProcessStartInfo(path, arguments ?? "")
						{
							RedirectStandardInput = true,
							RedirectStandardOutput = true,
							UseShellExecute = false
						});
						send = line => { process.StandardInput.WriteLine(line); process.StandardInput.Flush(); };
						Listen(process.StandardOutput);
					}
					break;
				default:
					throw new Exception("Unknown experience manager mode: " + mode);
			}
		}

		static void Listen(System.IO.TextReader reader)
		{
			var queue = received;
			// Background, so it does not keep the process alive; it ends when ReadLine returns
			// null.
			new Thread(() =>
			{
				string line;
				while ((line = reader.ReadLine()) != null)
					queue.Enqueue(line);
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// A line from the experience manager.
		/// </summary>
		internal static void Receive(string line)
		{
			received.Enqueue(line);
		}

		/// <summary>
		/// Sends a line to the experience manager.
		/// </summary>
		public static void WriteLine(string message, bool log = true)
		{
			if (log)
				InGameConsole.WriteLine(message);
			send(message);
		}

		/// <summary>
		/// Stops every running action.
		/// </summary>
		public static void Stop()
		{
			// A copy, since Run removes ended actions from running meanwhile.
			foreach (var action in instance.running.ToList())
			{
				if (action.Status == Status.Running)
					Run(action, action.Stop);
			}
		}

		void Update()
		{
			// actions started by this frame's lines get their first update next frame
			var updated = running.ToList();
			while (received.TryDequeue(out var line))
				Handle(line);

			// An action that ended while lines were handled is still in this snapshot; Run then
			// cannot remove it again and sends nothing.
			foreach (var action in updated)
				Run(action, action.Update);
		}

		void Handle(string line)
		{
			InGameConsole.WriteLine(line);
			line = line.Trim();

			if (line.StartsWith("start "))
			{
				// For "start  Foo ;" this gives "Foo": the prefix is cut, then spaces, a trailing
				// semicolon and spaces again; an empty result starts nothing.
				var text = line.Substring("start ".Length).Trim().TrimEnd(';').Trim();
				if (text.Length > 0)
					Begin(text);
			}
			else if (line.StartsWith("stop "))
			{
				var text = line.Substring("stop ".Length).Trim().TrimEnd(';').Trim();
				// The first running action whose ToString equals the text, the same text its
				// started answer carried.
				var action = running.FirstOrDefault(z => z.ToString() == text);
				if (action != null && action.Status == Status.Running)
					Run(action, action.Stop);
			}
		}

		void Begin(string text)
		{
			Action action;
			try
			{
				action = parser.Parse(text);
			}
			catch (Exception e)
			{
				// Reflection wraps a constructor's throw in TargetInvocationException, so the
				// inner message is reported.
				var error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				WriteLine("failed " + text);
				WriteLine("error " + error.Message);
				return;
			}

			if (action == null)
			{
				WriteLine("error Unknown action: " + text);
				return;
			}

			// Added before Start runs, since Run answers only actions it can remove; "started"
			// goes out before any ending answer.
			running.Add(action);
			WriteLine("started " + action);
			Run(action, action.Start);
		}

		/// <summary>
		/// Runs a step of an action; a throw fails it. Answers the action once it has ended.
		/// </summary>
		static void Run(Action action, System.Action step)
		{
			string error = null;
			try
			{
				step();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				error = e.Message;
				if (action.Status == Status.Running)
				{
					try { action.Stop(); }
					catch (Exception stop) { Debug.LogException(stop); }
				}
			}

			// No answer while Ready or Running; Remove succeeds once per action, so its ending
			// answer is sent once.
			if (action.Status == Status.Running || action.Status == Status.Ready || !instance.running.Remove(action))
				return;

			if (action.Status == Status.Succeeded)
			{
				WriteLine("succeeded " + action);
			}
			else
			{
				WriteLine("failed " + action);
				// A thrown message beats StatusMessage, and the error line follows only when
				// either is set.
				if ((error ?? action.StatusMessage) != null)
					WriteLine("error " + (error ?? action.StatusMessage));
			}
		}
	}
}
