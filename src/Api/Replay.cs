/*
 * Replays a tab-separated log by sending its actions again over ConsoleExperienceManager.Console.
 * One thread collects every incoming console line into a synchronized list. A second thread walks
 * the log entries, sends start commands paced by the logged timestamps, and busy-waits until the
 * matching succeeded line appears in that list. Player movement entries are turned into WalkToSpot
 * commands. When the log runs out, a closing narration is shown, a quit command is sent, and the
 * thread waits for an input Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Linq;

namespace Renlavex.Api
{
  class Replay : Communication
  {
    private ArrayList console;
    public class Entry
    {
      public string action { get; set; }
      public DateTime stamp { get; set; }
      /// <summary>
      /// The timestamp comes from the first tab field and the action from the second; if the
      /// timestamp cannot be parsed, the current time is used.
      /// </summary>
      public Entry(string line)
      {
        string[] split = line.Split('\t');
        action = split[1];
        try
        {
          stamp = Convert.ToDateTime(split[0]);
        }
        catch
        {
          stamp = DateTime.Now;
        }
      }
      public Entry(string action, DateTime stamp)
      {
        this.action = action;
        this.stamp = stamp;
      }
    }
    private string path;
    private Entry arrivedMsg;
    /// <summary>
    /// The path is stored before the thread starts, so Start sees it when it runs.
    /// </summary>
    public Replay(string path) : base(path)
    {
      this.path = path;
      new Thread(Main).Start();
    }

    private void Main()
    {
      // The shared list is created before the Start thread begins, because Start reads it. Lines
      // stay in the list until Start removes the ones it waited for.
      console = ArrayList.Synchronized(new ArrayList());
      Thread thread = new Thread(Start);
      thread.Start();
      while (true)
      {
        string msg = ConsoleExperienceManager.Console.ReadLine();
        console.Add(msg);
      }
    }

    private bool TimeDifference(DateTime previous, TimeSpan span)
    {
      return DateTime.Now.Subtract(previous) >= span;
    }

    /// <summary>
    /// These hold the log time and the wall-clock time of the previous start sent. A default
    /// DateTime has Year 1, so the first start is sent without any delay.
    /// </summary>
    private DateTime lastStamp;
    private DateTime lastActualTime;
    private void Start()
    {
      try
      {
        if (path == null) throw new InvalidOperationException("There is no path specified");
        if (!File.Exists(path)) throw new InvalidOperationException("There is no log file at the specified path");

        // The first line is skipped as a header, and only lines that contain a tab become entries,
        // so Entry always finds a second field.
        List<Entry> entries = File
            .ReadAllLines(path)
            .Skip(1)
            .Where(z => z.Contains('\t'))
            .Select(z => new Entry(z))
            .ToList();

        for (int i = 0; i < entries.Count; i++)
        {
          Entry entry = entries[i];

          if (IgnoreList(entry.action))
          {
            continue;
          }

          // if this is a start of some action
          if (entry.action.StartsWith("started"))
          {
            // make sure it's started as such
            string next = Start(entry.action);

            // hold until the time has passed from the last ExperienceManager came up to this moment
            // this is wrong since it doesn't accout for the time it takes for the message to get from ExperienceManager to UnityRobot...
            if (lastActualTime.Year > 1)
            {
              // Spins until the wall-clock time since the last start matches the logged gap. For
              // example, stamps of 10:00:05 and 10:00:08 make it wait 3 seconds after the previous
              // send.
              do { } while (!TimeDifference(lastActualTime, (entry.stamp).Subtract(lastStamp)));
            }

            ConsoleExperienceManager.Console.WriteLine(next);
            // update the time values
            lastStamp = entry.stamp;
            lastActualTime = DateTime.Now;
          }
          // if this is a success of some action
          else if (entry.action.StartsWith("succeeded"))
          {
            ConsoleExperienceManager.Console.WriteLine("@Waiting for: " + entry.action);
            do { } while (!console.Contains(entry.action));
            ConsoleExperienceManager.Console.WriteLine("@Received for: " + entry.action);
            // The matched line is removed so that a later identical entry has to wait for a new
            // reply.
            console.Remove(entry.action);
          }
          // is this is an action that failed
          else if (entry.action.StartsWith("failed"))
          {
            // A failed entry is sent as a stop command, and nothing waits for a reply.
            ConsoleExperienceManager.Console.WriteLine(Fail(entry.action));
          }
          else
          {
            if (entry.action.StartsWith("Player started"))
            {
              int forwardIdx = 0;
              // Scans forward from this entry to the first "Player arrived", "Player stopped", or
              // "started" entry that mentions Player.
              for (forwardIdx = i; forwardIdx < entries.Count && !entries[forwardIdx].action.StartsWith("Player arrived") && !entries[forwardIdx].action.StartsWith("Player stopped") && !(entries[forwardIdx].action.StartsWith("started") && entries[forwardIdx].action.Contains("Player")); forwardIdx++) ;
              // A walk is sent only if an arrival or stop ends the movement; a new Player action
              // or the end of the log sends nothing.
              if (forwardIdx < entries.Count && (entries[forwardIdx].action.StartsWith("Player stopped") || entries[forwardIdx].action.StartsWith("Player arrived")))
              {
                // The arrival entry is remembered so that the check below skips it when the loop
                // reaches it, which keeps the walk from being sent twice.
                if (entries[forwardIdx].action.StartsWith("Player arrived")) arrivedMsg = entries[forwardIdx];
                // Only the first three numbers fill the format. A line with fewer than three
                // numbers throws a FormatException, which the catch below writes to the console.
                string[] cords = GetCoordinates(entries[forwardIdx].action).Select(z => z.ToString()).ToArray();
                ConsoleExperienceManager.Console.WriteLine(string.Format("start WalkToSpot(Player, {0}, {1}, {2})", cords));
                string next = string.Format("succeeded WalkToSpot(Player, {0}, {1}, {2})", cords);
                ConsoleExperienceManager.Console.WriteLine("@Waiting for: " + next);
                do { } while (!console.Contains(next));
                ConsoleExperienceManager.Console.WriteLine("@Received for: " + next);
                console.Remove(next);
              }
            }
            else if (entry.action.StartsWith("Player arrived"))
            {
              // This is a reference comparison, so it matches only the same Entry object that was
              // used earlier as a stopping point.
              if (entry != arrivedMsg)
              {
                string[] cords = GetCoordinates(entry.action).Select(z => z.ToString()).ToArray();
                ConsoleExperienceManager.Console.WriteLine(string.Format("start WalkToSpot(Player, {0}, {1}, {2})", cords));
                string next = string.Format("succeeded WalkToSpot(Player, {0}, {1}, {2})", cords);
                ConsoleExperienceManager.Console.WriteLine("@Waiting for: " + next);
                do { } while (!console.Contains(next));
                ConsoleExperienceManager.Console.WriteLine("@Received for: " + next);
                console.Remove(next);
              }
            }

          }
        }
        // After the log is done, this shows a closing narration, waits for it to be closed, sends
        // Quit, and then waits for an input Reset.
        ConsoleExperienceManager.Console.WriteLine("start SetNarration(\'Log Replay Completed\')");
        do { } while (!console.Contains("succeeded SetNarration(\'Log Replay Completed\')"));
        ConsoleExperienceManager.Console.WriteLine("start ShowNarration()");
        do { } while (!console.Contains("input Close Narration"));
        ConsoleExperienceManager.Console.WriteLine("start Quit()");
        do { } while (!console.Contains("input Reset"));
        return;
      }
      catch (Exception e)
      {
        // The message and the stack trace are joined with "@" and written to the console.
        var msg = e.Message + "@" + e.StackTrace;
        ConsoleExperienceManager.Console.WriteLine(msg);
      }
    }

    private bool IgnoreList(string log)
    {
      var ignoreList = new List<string>();
      ignoreList.Add("EnableIcon");
      ignoreList.Add("DisableIcon");
      ignoreList.Add("EnableInput");
      // This matches by substring, so any action that contains one of these names is skipped.
      return ignoreList.Any(z => log.Contains(z));
    }

    private string Start(string log)
    {
      // Swaps the first word for "start": "started Foo(a)" gives " Foo(a)" from index 7, so the
      // result is "start Foo(a)". A string with no space makes Substring(-1) throw.
      return string.Format("start{0}", log.Substring(log.IndexOf(' ')));
    }

    private string Fail(string log)
    {
      // In the same way, "failed Foo(a)" becomes "stop Foo(a)".
      return string.Format("stop{0}", log.Substring(log.IndexOf(' ')));
    }

    private string Reconstruct(string msg, List<Match> group)
    {
      // Takes the action name that follows a space and comes just before "("; arguments containing
      // a space are wrapped in single quotes, for example "start Say(NPC, 'hi there')".
      string message = string.Format("start {0}(", Regex.Match(msg, "(?<= )\\S+(?=\\()").Value);

      for (int i = 0; i < group.Count; i++)
      {
        string arg = group[i].Value.Trim();
        if (arg.Contains(' ')) arg = string.Format("'{0}'", arg);

        message += arg;
        if (i + 1 < group.Count) message += ", ";
      }
      return message + ")";
    }

    private List<float> GetCoordinates(string log)
    {
      List<float> result = new List<float>();
      // Splits on parentheses and commas and keeps the tokens that parse as floats with the
      // current culture: "Player arrived (1.5, 0, -2)" gives 1.5, 0 and -2.
      MatchCollection matches = Regex.Matches(log, "[^\\(\\),]+");

      for (int i = 0; i < matches.Count; i++)
      {
        float num = 0;
        if (float.TryParse(matches[i].Value, out num))
          result.Add(num);
      }

      return result;
    }
  }
}
