/*
 * Base class for console commands. Subclasses set CMD, USAGE and DESC in their constructors and
 * override Execute; output goes out through the NewOutput event, which the factory subscribes when
 * it registers a command. Two small commands also live here. One gathers loaded modules by name
 * and sends their property listing through the simulator's message channel. The other echoes its
 * arguments without being echoed as a command.
 */
using System;
using System.Collections;
using SystemDotNet.Console.Commands;
using SystemDotNet;
namespace SystemDotNet.Console.Commands
{
	public abstract class CommandBase : ICommand
	{
		/// <summary>
		/// Only commands that set this to true are pushed onto the factory's undo stack after a
		/// successful Execute.
		/// </summary>
		protected bool ISUNDO = false;
		/// <summary>
		/// May hold several aliases separated by "|", which CommandFactory.GetCommand splits.
		/// </summary>
		protected string CMD = "";
		protected string USAGE = "";
		protected string DESC = "";
		/// <summary>
		/// When false, the factory does not raise NewCommand for this command, so it is neither
		/// echoed nor written to commands.do.
		/// </summary>
		private bool showtranscript = true;
		
		public event StringHandler NewOutput;
		public event StringHandler NewCommand;
		
		/// <summary>
		/// Messages are dropped when no handler is attached, as for an instance never registered
		/// with the factory.
		/// </summary>
		protected void Write(String message) 
		{
			if (NewOutput != null) 
			{
				NewOutput(message);
			}
		}
		
		protected void WriteCommand(String message) 
		{
			if (NewCommand != null) 
			{
				NewCommand(message);
			}
		}

		public virtual void Execute(string[] args)
		{
		
		}

		public virtual void Undo()
		{

		}

		public bool IsUndoable 
		{
			get 
			{
				return (ISUNDO);
			}
		}

		public String Cmd 
		{
			get 
			{
				return(CMD);
			}
		}

		public String Usage 
		{
			get 
			{
				return(USAGE);
			}
		}

		public String Description 
		{
			get 
			{
				return(DESC);
			}
		}

		public bool ShowTranscript 
		{
			get 
			{
				return(showtranscript);
			}

			set 
			{
				showtranscript = value;
			}
		}

	}

	public class CmdPrintState : CommandBase 
	{
		public CmdPrintState()
		{
			CMD = "printstate";
			USAGE = "printstate <fully qualified loaded module name(fqlm)> [fqlm] ...";
			DESC = "Prints properties and values for module";
		}

		public override void Execute(string[] args)
		{
			// Build module list
			ArrayList m = new ArrayList();
			Simulator s = Simulator.GetInstance();
			foreach (string name in args)
			{
				// Each trimmed name is compared exactly, case-sensitive, with the Name of each
				// root module. A name matching several modules adds each one, and unknown names
				// are skipped without notice.
				foreach (ModuleBase mod in s.Modules)
				{
					if (mod.Name == name.Trim())
					{
						m.Add(mod);
					}
				}
			}
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				foreach (ModuleBase mod in m)
				{
					sb.Append(SystemDotNet.PostProcessing.StateVariableLog.ListProperties(mod));
				}
				s.SendMessage(sb.ToString());
			}
		}
	}





	public class CmdEcho : CommandBase 
	{
		public CmdEcho()
		{
			CMD = "echo";
			// Kept out of the command echo, so only its output appears.
			ShowTranscript = false;
		}

		public override void Execute(string[] args)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Example: "echo a b" writes "a b " with a trailing space.
			foreach (string name in args)
			{
				sb.Append(name);
				sb.Append(" ");
			}
			Write(sb.ToString());
		}
	}
}
