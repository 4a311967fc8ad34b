/*
 * Runs a scripted test from a file. Each script line is sent as a start command over
 * ConsoleExperienceManager.Console. A runner thread waits until the matching succeeded line shows
 * up in a synchronized list that a reader thread fills. Fixed setup commands for the place, the
 * characters and the camera run first, then the script, then a completion or failure narration
 * followed by Quit. Lines that begin with "for" register a command to run when a given input
 * arrives. Receiving "input Reset" aborts the runner and starts it again.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using Renlavex.Actions;
using System.IO;

namespace Renlavex.Api
{
  class Test : Communication
  {
    string[] actions;
    /// <summary>
    /// A script line ending with this is started without waiting; SanityCheck picks up its reply
    /// later.
    /// </summary>
    const string dontWaitSymbol = ".";
    /// <summary>
    /// A script line starting with this skips the repositioning that would follow it.
    /// </summary>
    const string dontResetSymbol = "-";
    /// <summary>
    /// This is in milliseconds and is compared in StartAndWait.
    /// </summary>
    const float timeout = 100000; // 100 seconds
    /// <summary>
    /// Holds commands started without waiting whose succeeded or failed reply has not been handled
    /// yet.
    /// </summary>
    List<string> IgnoreSucceed = new List<string>();
    /// <summary>
    /// Maps an expected input line to the command that runs when that input arrives.
    /// </summary>
    Dictionary<string, string> inputs = new Dictionary<string, string>();
    /// <summary>
    /// The value is 0 during setup, 1 during the script and 2 after a failure; Reset acts only in
    /// state 1.
    /// </summary>
    int state;
    bool inputEnabled = false;
    /// <summary>
    /// A "for" line sets this, and the next script line uses it and clears it.
    /// </summary>
    string inputAction;
    public Test(string argument) : base(argument)
    {
      actions = File.ReadAllLines(argument);
      new Thread(Main).Start();
    }
    ArrayList console;
    private void Main()
    {
      console = ArrayList.Synchronized(new ArrayList());
      Thread thread = new Thread(Start);
      thread.Start();
      while (true)
      {
        string msg = ConsoleExperienceManager.Console.ReadLine();
        // Clears the collected lines and restarts Start on a new thread, which sends the whole
        // setup again.
        if (msg.Equals("input Reset"))
        {
          console.Clear();
          thread.Abort();
          thread = new Thread(Start);
          thread.Start();
        }
        else if (msg.Contains("succeeded") || msg.Contains("failed") || inputs.ContainsKey(msg) || msg.Equals("input Close Narration"))
        {
          console.Add(msg);
        }
      }
    }
    private void Start()
    {
      state = 0;
      // The && short-circuits, so a failing setup stage skips the stages after it.
      if (Run(Place) && Run(Character()) && Run(NPC()) && Run(Initial))
      {
        state = 1;
        Reset("Player NPC");
        if (Run(actions))
        {
          // RespondToInputs keeps looping until an input Reset aborts the thread.
          if (inputEnabled && RespondToInputs())
          {
            Finish();
            return;
          }
          else if (Run(Complete))
          {
            Finish();
            return;
          }
        }
      }
      state = 2;
      // The failure narration runs without sanity checks, so an outstanding failure cannot stop
      // it.
      Run(Fail, false);
      Finish();
    }
    private bool RespondToInputs()
    {
      // Watches only the newest entry each time the count grows, and runs the command mapped to it
      // if there is one.
      int previous = console.Count;
      while (true)
      {
        if (console.Count > previous)
        {
          previous = console.Count;
          string last = (string)console[console.Count - 1];
          if (inputs.ContainsKey(last)) StartAndWait(inputs[last]);
        }
      }
    }

    private void Finish()
    {
      WaitFor("input Close Narration");
      ConsoleExperienceManager.Console.WriteLine("start Quit()");
    }

    private bool Run(string[] coms, bool sanityCheck = true)
    {
      foreach (string com in coms)
      {
        bool reset = true;
        // Lines starting with "//" are treated as script comments.
        if (!com.StartsWith("//"))
        {
          string item = com.Trim();
          if (item.ToLower().StartsWith("for"))
          {
            inputAction = ManageInput(item);
          }
          else if (inputAction != null)
          {
            // The line after a "for" line is stored as the response and is not run now.
            inputs[inputAction] = item;
            inputAction = null;
          }
          else
          {
            // Before each command, a failed reply to an earlier no-wait command ends the run with
            // false.
            if (sanityCheck && !SanityCheck()) return false;

            if (item.Length > 0)
            {
              if (item.StartsWith(dontResetSymbol))
              {
                reset = false;
                item = item.Remove(0, dontResetSymbol.Length);
              }

              if (item.EndsWith(dontWaitSymbol))
              {
                // "Walk(Player, A)." becomes "Walk(Player, A)" once the last "." is removed.
                string msg = item.Remove(item.LastIndexOf(dontWaitSymbol), dontWaitSymbol.Length);
                IgnoreSucceed.Add(msg);
                ConsoleExperienceManager.Console.WriteLine(Start(msg));
              }
              else if (!StartAndWait(item)) return false;

              if (reset) Reset(item);

              // Only this exact line turns on input responses once the script finishes.
              if (item.Equals("EnableInput()")) inputEnabled = true;
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// "for arrived Spot1" gives "input arrived Player Spot1". Any other type, such as "for Door
    /// Open", also sends EnableIcon(Door, Door, Open, Door) and returns "input Door Open".
    /// </summary>
    private string ManageInput(string item)
    {
      string entity = item.Substring(item.ToLower().IndexOf("for ") + 4);
      string entityType = entity.Substring(0, entity.Contains(" ") ? entity.IndexOf(' ') : entity.Length);
      string name = entity.Substring(entity.IndexOf(entityType + " ") + entityType.Length + 1);
      switch (entityType.ToLower())
      {
        case "arrived": return "input arrived Player " + name;
        case "key": return "input Key " + name;
        case "cancel": return "input Close Narration";
        default:
          ConsoleExperienceManager.Console.WriteLine(Start(string.Format("EnableIcon({0}, {0}, {1}, {0})", entityType, name)));
          return "input " + entity;
      }
    }

    private bool SanityCheck()
    {
      // Finds the first collected line that is a succeeded or failed reply to any outstanding
      // no-wait command.
      string stuck = console.ToArray().Cast<string>().FirstOrDefault(z => IgnoreSucceed.Select(x => Succeeded(x)).Contains(z) || IgnoreSucceed.Select(x => Failed(x)).Contains(z));
      if (stuck != null)
      {
        if (stuck.Contains("failed")) return false;

        // Removing the text up to the first space leaves the command, which is then no longer
        // tracked.
        IgnoreSucceed.Remove(stuck.Substring(stuck.IndexOf(' ') + 1));
        console.Remove(stuck);
      }
      return true;
    }

    private void Reset(string item)
    {
      if (state == 1)
      {
        if (item.Contains("Player"))
        {
          string msg = "SetPosition(Player, Test)";
          StartAndWait(msg);
        }
        if (item.Contains("NPC"))
        {
          string msg = "SetPosition(NPC, Test.NPC)";
          // The expression is started without waiting, and then the NPC is placed.
          ConsoleExperienceManager.Console.WriteLine(Start("SetExpression(NPC)"));
          StartAndWait(msg);
        }
      }
    }

    private bool StartAndWait(string msg)
    {
      ConsoleExperienceManager.Console.WriteLine(Start(msg));
      DateTime t = DateTime.Now;
      while (!console.Contains(Succeeded(msg)))
      {
        if (DateTime.Now.Subtract(t).TotalMilliseconds > timeout) return false;
        // A failed reply ends the wait right away and stays in the list; only a success is
        // removed, so a repeated command waits for a fresh reply.
        if (console.Contains(Failed(msg)))
        {
          return false;
        }
      }
      console.Remove(Succeeded(msg));
      return true;
    }

    private bool WaitFor(string msg)
    {
      // There is no timeout here, unlike StartAndWait.
      while (!console.Contains(msg)) { }
      console.Remove(msg);
      return true;
    }

    private string[] Complete
    {
      get
      {
        return new string[]
        {
          "SetNarration('Test Complete')",
          "ShowNarration()",
        };
      }
    }
    private string[] Fail
    {
      get
      {
        return new string[]
        {
          "SetNarration('Test Failed')",
          "ShowNarration()",
        };
      }
    }
    private string[] Place
    {
      get
      {
        return new string[]
        {
          "CreatePlace(Test, Test)",
        };
      }
    }
    private string[] Initial
    {
      get
      {
        return new string[]
        {
          "SetCameraMode(follow)",
          "SetCameraFocus(Player)",
          "FadeIn()"
        };
      }
    }
    private string[] Character()
    {
      return new string[]
      {
        "CreateCharacter(Player, D)",
        "SetEyeColor(Player, Green)",
        "SetHairStyle(Player, Parted)",
        "SetSkinColor(Player, 8)",
        "SetClothing(Player, PeasantMale)",
        "SetPosition(Player, Test)",
      };
    }
    private string[] NPC()
    {
      return new string[]
      {
        "CreateCharacter(NPC, F)",
        "SetClothing(NPC, Peasant)",
        "SetHairStyle(NPC, Shoulder)",
        "SetSkinColor(NPC, 3)",
      };
    }
    private string[] Item
    {
      get
      {
        return new string[]
              {
          "CreateItem(potion, Potion)",
          "CreateItem(sword, Sword)",
              };
      }
    }
    /// <summary>
    /// These helpers put the reply prefixes in front, so "X" pairs with "start X", "succeeded X"
    /// and "failed X".
    /// </summary>
    private string Start(string log)
    {
      return string.Format("start {0}", log);
    }
    private string Succeeded(string log)
    {
      return string.Format("succeeded {0}", log);
    }
    private string Failed(string log)
    {
      return string.Format("failed {0}", log);
    }
  }
}
