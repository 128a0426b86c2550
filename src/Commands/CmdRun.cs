/*
 * Implements the "run" command, which starts the Simulator singleton either until it ends ("all")
 * or for a given time. The optional "-w" flag is passed on as the wait argument, and timed runs
 * report their wall-clock duration.
 */
using System;
using System.Reflection;

namespace SystemDotNet.Console.Commands
{
	/// <summary>
	/// Summary description for CmdRun.
	/// </summary>
	public class CmdRun : CommandBase
	{
		private bool wait = false;


		public CmdRun()
		{
			CMD = "run";
			USAGE = "run [-w] <time>|all";
			DESC = "Runs the loaded modules for a certain time.\r\nexample: run 100000";
		}
	
		public override void Execute (string[] args)
		{
			wait = false;
			if(args.Length > 0)
			{
				string t = args[0];
				string runtime = null;
				// Only "-w" is recognised. Any other dash argument leaves wait false, so that
				// argument itself is then parsed as the time.
				if(t.StartsWith("-"))
				{
					switch(t)
					{
						case "-w":
							wait = true;
							break;
					}
				}
				if (wait && args.Length<2)
					throw new CommandException("Please supply a time spesification");
				if(wait)
					runtime = args[1];
				else
					runtime = args[0];
				if(runtime == "all")
				{
					Write("Running all");
					Simulator.GetInstance().Run(wait);
					
				}
				else
				{
					// double.Parse accepts forms such as "1e5", and the cast below truncates the
					// value, so "2.9" runs for 2.
					double time = double.Parse(runtime);
					Write("Running for "+time+" ...");
					DateTime start = System.DateTime.Now;
					Simulator.GetInstance().Run((long)time,wait);
					DateTime stop = System.DateTime.Now;
					// The elapsed time is built from tick differences, so "Complete" shows the
					// wall-clock time of the Run call.
					TimeSpan lapTime = new TimeSpan(stop.Ticks-start.Ticks);
					Write("Complete ("+lapTime.Hours+"h, "+lapTime.Minutes+"m, "+lapTime.Seconds+"s, "+lapTime.Milliseconds+"ms)");
				}
					
			}
			else
				throw new CommandException("Missing time specification");
		}
	}
}
