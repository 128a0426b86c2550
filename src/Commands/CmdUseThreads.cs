/*
 * Sets the static Simulator.UseThreadedProcess flag. This command only turns it on and takes no
 * arguments.
 */
using System;

namespace SystemDotNet.Console.Commands
{
	public class CmdUseThreads : CommandBase
	{
		public CmdUseThreads()
		{
			CMD = "usethreads";
			USAGE = "usethreads";
			DESC = "Specifies that the system should use threads";
		}

		public override void Execute(string[] args)
		{
			Simulator.UseThreadedProcess = true;
		}
	}
}
