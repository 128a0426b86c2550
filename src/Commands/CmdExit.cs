/*
 * Ends the console loop. It stops the simulator, waits for its simulation thread if there is one,
 * and then sets the owning MainClass's exit flag, which Read checks.
 */
using System;

namespace SystemDotNet.Console.Commands
{
	public class CmdExit : CommandBase
	{
		private MainClass m;
		public CmdExit(MainClass m)
		{
			this.m = m;
			CMD = "exit|quit";
			USAGE = "exit";
			DESC = "Exits the simulator";
		}

		public override void Execute(string[] args)
		{
			Simulator s = Simulator.GetInstance();
			// An uninitialized simulator has nothing to stop, so the flag is set at once.
			if (s.SimulatorState == Simulator.State.Uninitialized)
			{
				m.exit = true;
				return;
			}
			s.Stop();
			if (s.SimulationThread != null) 			
			{
				s.SimulationThread.Join();
			}
			m.exit = true;
		}
	}
}
