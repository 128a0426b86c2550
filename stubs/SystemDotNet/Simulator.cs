// Stand-in for the simulator library (SystemDotNet): a plain simulator that holds the loaded
// modules and advances a clock; it does not schedule the modules.
using System;
using System.Collections.Generic;
using System.Threading;

namespace SystemDotNet
{
	public class Simulator
	{
		public enum State
		{
			Uninitialized,
			Initialized,
			Running,
			Stopped
		}

		public static class Settings
		{
			/// <summary>
			/// Folder for the run's files; the console sets it when it starts a simulator.
			/// </summary>
			public static string OutputDir = "sdndata";
			/// <summary>
			/// The clock's ticks, taken once, that name this run's files.
			/// </summary>
			public static readonly string FileNamePrefix = DateTime.Now.Ticks.ToString();
		}

		public static bool UseThreadedProcess = false;

		private static Simulator instance;
		private volatile State state = State.Uninitialized;
		private long time = 0;

		public List<ModuleBase> Modules = new List<ModuleBase>();
		public Thread SimulationThread;

		public event StringHandler Message;
		public event StringHandler Error;
		public event ProgressHandler Progress;

		public static Simulator GetInstance()
		{
			if (instance == null)
			{
				instance = new Simulator();
			}
			return instance;
		}

		public static Simulator GetNew()
		{
			instance = new Simulator();
			return instance;
		}

		public State SimulatorState
		{
			get
			{
				return state;
			}
		}

		public void AddModule(ModuleBase module)
		{
			Modules.Add(module);
		}

		public void Initialize()
		{
			time = 0;
			state = State.Initialized;
		}

		public void Run(bool wait)
		{
			Run(0, wait);
		}

		/// <summary>
		/// Advances the clock by the given time on SimulationThread, raising Progress every tenth
		/// and 100 at the end.
		/// </summary>
		public void Run(long time, bool wait)
		{
			if (state == State.Uninitialized)
			{
				throw new CommandException("The simulator is not initialized");
			}
			if (state == State.Stopped)
			{
				throw new CommandException("The simulator is stopped");
			}
			state = State.Running;
			long start = this.time;
			SimulationThread = new Thread(delegate()
			{
				for (int p = 10; p < 100 && time > 0 && state == State.Running; p += 10)
				{
					this.time = start + time * p / 100;
					OnProgress(p);
				}
				if (state == State.Running)
				{
					this.time = start + time;
					state = State.Initialized;
				}
				OnProgress(100);
			});
			SimulationThread.Start();
			if (wait)
			{
				SimulationThread.Join();
			}
		}

		public void Stop()
		{
			state = State.Stopped;
		}

		public void SendMessage(string message)
		{
			if (Message != null)
			{
				Message(message);
			}
		}

		private void OnProgress(int progress)
		{
			if (Progress != null)
			{
				Progress(progress);
			}
		}
	}
}
