/*
 * Implements "stop", which halts the Simulator singleton and prints a confirmation.
 */
using System;

namespace SystemDotNet.Console.Commands
{
	/// <summary>
	/// Summary description for CmdStop.
	/// </summary>
	public class CmdStop : CommandBase
	{
		private const string MSG_STOPPED = "Simulation stopped at "; 
		
		public CmdStop()
		{
			CMD = "stop";
			USAGE = "stop";
			DESC = "Stops the simulator";			
		}
		
		public override void Execute (string[] args)
		{
			Simulator.GetInstance().Stop();
			Write("Simulation stopped");			
		}
	}
}
