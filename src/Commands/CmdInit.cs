/*
 * Maps the "init" keyword to the simulator singleton's Initialize and ignores any arguments.
 */
using System;

namespace SystemDotNet.Console.Commands
{
	public class CmdInit : CommandBase
	{
		public CmdInit()
		{
			CMD = "init";
			USAGE = "init";
			DESC = "Initializes the simulator";
		}

		public override void Execute(string[] args)
		{
			Simulator.GetInstance().Initialize();
		}
	}
}
