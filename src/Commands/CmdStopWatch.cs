/*
 * Implements "stopwatch", a single wall-clock timer that reports elapsed times as Simulator
 * messages. The static lists are shared by all instances. Start resets them, and Lap and Stop
 * measure from the times they hold.
 */
using System;
using System.Collections.Generic;

namespace SystemDotNet.Console.Commands
{
	/// <summary>
	/// Summary description for CmdStopWatch.
	/// </summary>
	public class CmdStopWatch :  CommandBase
	{
		/// <summary>
		/// Start times. Only Start adds entries, so after a Start this list holds one item.
		/// </summary>
		private static List<DateTime> times = new List<DateTime>();
		private static List<string> messages = new List<string>();


		public CmdStopWatch()
		{
			CMD = "stopwatch";
			USAGE = "stopwatch <start|stop|lap> [Message]";
			DESC = "Stopwatch for checking simulation time. You can only use 1 stopwatch SystemDotNet application";
		}

		#region Overrides...
		public override void Execute (string[] args)
		{
			string message="";
			if (args.Length > 0)
			{
				// The message words are joined with no separator, so "lap a b" gives the message
				// "ab".
				if(args.Length > 1)
					for(int i=1;i<args.Length;i++)
						message += args[i];

				switch(args[0])
				{
					case "lap":
					case "split":
						Lap(message);
						break;

					case "start":
						Start(message);
						break;

					case "stop":
						Stop();
						break;

					// Any unrecognised subcommand is handled as a lap, with its own text
					// discarded.
					default:
						Lap(message);
						break;
				}
			}
		}
		#endregion
		public void Start(string message)
		{
			DateTime start = DateTime.Now;
			times = new List<DateTime>();
			messages = new List<string>();
			times.Add(start);
			messages.Add(message);
		}
		public void Lap(string message)
		{
			DateTime time = DateTime.Now;
			// Before any Start the list is empty, and a lap prints nothing.
			if(times.Count > 0)
			{
				// Laps are measured from the last start time, not from the previous lap, because
				// Lap records no time.
				DateTime start = times[times.Count-1];
				TimeSpan lapTime = new TimeSpan(time.Ticks-start.Ticks);
				Simulator.GetInstance().SendMessage("STOPWATCH("+message+"): "+lapTime.ToString());
				messages.Add(message);
			}
		}
		public void Stop()
		{
			DateTime stop = DateTime.Now;
			// Prints one line per recorded start time, paired with the message at the same index.
			for(int i=0;i<times.Count;i++)
			{
				DateTime start = times[i];
				string message = "";
				if (messages.Count > i)
				{
					message = messages[i];
				}
				TimeSpan lapTime = new TimeSpan(stop.Ticks-start.Ticks);
				Simulator.GetInstance().SendMessage("STOPWATCH("+message+"): "+lapTime.ToString());
			}
		}
	}
}
