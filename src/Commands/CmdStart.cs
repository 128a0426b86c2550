/*
 * Delegates to MainClass.StartSim, which creates a fresh simulator and hooks up its events. It
 * prints "Simulation stopped" once that call returns.
 */
using System;
using SystemDotNet.PostProcessing;

namespace SystemDotNet.Console.Commands
{
	public class CmdStart : CommandBase
	{
		private MainClass mc;
		public CmdStart(MainClass mc)
		{
			CMD = "start";
			USAGE = "start";
			DESC = "Start the simulator";
			this.mc = mc;
		}

		public override void Execute(string[] args)
		{
			mc.StartSim();
			Write("Simulation stopped");
		}
	}
}
