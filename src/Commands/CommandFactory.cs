/*
 * Central command dispatcher, created lazily as a single instance. The constructor creates one
 * instance of every type in this assembly implementing ICommand that can be built without
 * arguments, and forwards each command's output events to its own. Execute substitutes variables,
 * splits on spaces, handles "$" lines, and looks the command up by keyword or alias. It then
 * either buffers the line into an open CommandBlock or runs it, pushing undoable commands onto a
 * stack. Failures are reported through the Error event or rethrown, depending on ThrowExceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SystemDotNet.Console.Commands;
namespace SystemDotNet.Console.Commands
{
	public class CommandFactory
	{
		private const string ER_UNKNOWN = "Unknown error occured";
		private const string ER_CMDNF = "Command not found:";

		private ArrayList commands = new ArrayList();
		private Stack undo = new Stack();
		/// <summary>
		/// Holds the currently open blocks, innermost on top. cbpause keeps them while the stack is
		/// paused.
		/// </summary>
		private Stack<CommandBlock> cb = new Stack<CommandBlock>();
		private Stack<CommandBlock> cbpause = new Stack<CommandBlock>();

		public bool ThrowExceptions
		{
			get 
			{
				return(throwexceptions);
			}
			set 
			{
				throwexceptions = value;
			}
		}

		/// <summary>
		/// Returns a new array on each call, in registration order: discovered commands first, then
		/// those given to Add.
		/// </summary>
		public ICommand[] Commands 
		{
			get 
			{
				return((ICommand[]) commands.ToArray(typeof(ICommand)));
			}
		}

		private static CommandFactory cmf = null;
		private bool throwexceptions = false;
		public event StringHandler NewOutput;
		public event StringHandler NewCommand;
		public event ErrorHandler Error;
		private CommandVariables cv;

		public CommandVariables Variables
		{
			get 
			{
				return(cv);
			}
		}
		
		private CommandFactory()
		{
			cv = new CommandVariables();
			// Abstract types and commands whose constructor needs an argument, such as those bound
			// to MainClass, fail in CreateInstance and are skipped by the empty catch. MainClass
			// registers those later through Add.
			Type[] types = GetType().Assembly.GetTypes();
			foreach (Type type in types) 
			{
				if (type.GetInterface("ICommand") != null) 
				{
					try 
					{
						ICommand ic = (ICommand) Activator.CreateInstance(type);
						ic.NewOutput += new StringHandler(ic_NewOutput);
						ic.NewCommand += new StringHandler(ic_NewCommand);
						commands.Add(ic);
						
					} 
					catch 
					{}
				}
			}
			// "$br" is predefined with a newline string.
			this.Variables.Add("$br", "\n");
		}

		/// <summary>
		/// Not synchronized; the first caller creates the instance.
		/// </summary>
		public static CommandFactory GetInstance()
		{
			if (cmf == null) 
			{
				cmf = new CommandFactory();
			}
			return (cmf);
		}

		public void Add(ICommand cmd)
		{
			cmd.NewOutput += new StringHandler(ic_NewOutput);
			cmd.NewCommand += new StringHandler(ic_NewCommand);
			commands.Add(cmd);
		}

		/// <summary>
		/// While paused, no block is open, so commands run at once instead of being buffered.
		/// RestartStack puts the saved blocks back.
		/// </summary>
		public void PauseStack() 
		{
			cbpause = cb;
			cb = new Stack<CommandBlock>();
		}

		public void RestartStack() 
		{
			cb = cbpause;
		}

		/// <summary>
		/// orgCommand keeps the unsubstituted text, so lines buffered into a block keep their
		/// variable references.
		/// </summary>
		public void Execute(string command)
		{
			string orgCommand = command;
			command = this.Variables.InsertVariables(command);

			string buffer = command.Trim();
			string[] tokens = buffer.Split(' ');
			// Find the command
			string cmd = tokens[0];
			// Check to see if the first characters are a variable
			if (cmd.StartsWith("$")) 
			{	
				// A first token starting with "$" is a variable line. Inside a block it is
				// buffered; otherwise ParseVariable receives all tokens.
				if (cb.Count > 0) 
				{
					cb.Peek().Commands.Add(orgCommand);
				} 
				else 
				{
					this.Variables.ParseVariable(cmd, tokens);
				}
				return;
			}
			// This throw happens before the try, so an unknown command raises CommandException
			// even when ThrowExceptions is false.
			ICommand command_o = GetCommand(cmd);

			if (command_o == null) 
			{
				throw new CommandException(ER_CMDNF + cmd);	
			}
			

			// Check to see if we are inside a command block
			if (cb.Count > 0) 
			{
				// The end command closes and runs only the innermost block and is not executed
				// itself. Other commands are buffered, except CmdExit, which still runs, and
				// nested blocks, which fall through to be pushed and executed.
				if (cb.Peek().CmdEnd == command_o.GetType()) 
				{
					CommandBlock c = cb.Pop();
					c.ExecuteBlock();
					return;
				} 
				else if ((!(command_o is CmdExit)) && (!(command_o is CommandBlock))) 
				{
					cb.Peek().Commands.Add(orgCommand);
					return;
				}
			}
				


			// Transmit a message that a new command has been recived
			if ((command_o.ShowTranscript) && (NewCommand != null))
			{
				// Passes the substituted text. MainClass echoes it after the prompt and logs it to
				// commands.do.
				NewCommand(command);
			}

			ArrayList nargs = new ArrayList();
			// Empty tokens from repeated spaces are dropped, so "set  a  b" yields two arguments.
			for (int i = 1; i < tokens.Length; i++) 
			{
				if (tokens[i].Trim() != "") 
				{
					nargs.Add(tokens[i]);
				}
			}
			try 
			{
				// The block is pushed before its Execute, so the lines that follow are collected
				// into it.
				if (command_o is CommandBlock) 
				{
					cb.Push((CommandBlock) command_o);
				}
				command_o.Execute((string[]) nargs.ToArray(typeof(string)));
				if (command_o.IsUndoable) 
				{
					undo.Push(command_o);
				}
			} 
			catch (CommandException e) 
			{
				if (!ThrowExceptions) 
				{
					if (Error != null) 
					{
						string error = e.Message + "\n";
						if (e.InnerException != null) 
						{
							// The stack trace is added only when there is an inner exception.
							error = error + e.InnerException.Message + "\n" + e.StackTrace;
						}
						Error(cmd, error);
					}
				} 
				else 
				{
					throw e;
				}
			} 
			catch (Exception e) 
			{
				if (!ThrowExceptions) 
				{
					if (Error != null) 
					{
						Error(cmd, ER_UNKNOWN + e.Message);
					}
				} 
				else
				{
					// Other exceptions are wrapped, so callers that want exceptions only need to
					// catch CommandException.
					throw new CommandException(ER_UNKNOWN, e);
				}
			}
		}

		public void Undo()
		{
			// Takes the most recent undoable command. On an empty stack, Stack.Pop throws
			// InvalidOperationException from outside the try.
			ICommand c = (ICommand) undo.Pop();
			try 
			{
				c.Undo();
			}
			catch (CommandException e) 
			{
				throw e;
			}
			catch (Exception e) 
			{
				throw new CommandException(ER_UNKNOWN, e);
			}
		}

		/// <summary>
		/// Each trimmed alias is compared exactly and case-sensitively, and the first registered
		/// match wins. A matching CommandBlock is replaced by a new instance with forwarding wired
		/// in, so each opened block gets its own Commands list and the registered one acts only as
		/// a template.
		/// </summary>
		public ICommand GetCommand(string cmd) 
		{
			ICommand found = null;
			// Find the command object
			foreach (ICommand c in commands) 
			{
				if (c.Cmd.IndexOf("|") > -1) 
				{
					string[] cmds = c.Cmd.Split('|');
					foreach (string s in cmds)
					{
						if (s.Trim() == cmd) 
						{
							found = c;
						}
					}
				} 
				else if (c.Cmd.Trim() == cmd) 
				{
					found = c;
				}
				if (found != null) 
				{
					break; 
				}
			}
			// Create a new instance if it is a CommandBlock
			if (found is CommandBlock) 
			{
				// Nested and repeated blocks need separate instances because the factory keeps
				// them on its block stack.
				found = (ICommand) Activator.CreateInstance(found.GetType());
				found.NewOutput += new StringHandler(ic_NewOutput);
				found.NewCommand += new StringHandler(ic_NewCommand);
			}
			return found;
		}

		private void ic_NewOutput(string message)
		{
			if (NewOutput != null) NewOutput(message);
		}

		private void ic_NewCommand(string message)
		{
			if (NewCommand != null) NewCommand(message);
		}
	}
}
