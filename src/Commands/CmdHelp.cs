/*
 * Prints one of two things: a wrapped list of every registered keyword string from CommandFactory,
 * where aliased entries appear raw as in "help|?", or, given a keyword, that command's usage and
 * description. An unknown keyword raises a CommandException for the factory to report.
 */
using System;
using System.ComponentModel;

namespace SystemDotNet.Console.Commands
{
	public class CmdHelp : CommandBase
	{
		private const string ER_CMDNF = "help: Command not found";

		public CmdHelp()
		{
			CMD = "help|?";
			USAGE = "help [<command>]";
			DESC = "Provides help on the different commands\r\nexample: help\r\nexample: help list";
		}
 
		public override void Execute(string[] args)
		{
			string output = "";
			ICommand[] cmds = CommandFactory.GetInstance().Commands;

			// If no parameters - list commands
			if (args.Length == 0) 
			{
				output += "Commands: \n\t";
				string line = "";
				for (int i = 0; i < cmds.Length; i++)
				{
					line = line + cmds[i].Cmd + " ";
					// Each keyword goes in with a trailing space, and the line is flushed once it
					// passes 30 characters, so a line can run past 30. For example, "writeline " +
					// "usethreads " + "printstate " is 32 characters, which triggers a break.
					if (line.Length > 30) 
					{
						output += line;
						output += "\n\t";
						line = "";
					}
				}
				output += line;
			} 
			else
			{
				ICommand cmd = CommandFactory.GetInstance().GetCommand(args[0]);
				// If command was not found - return and error
				if (cmd == null) 
				{
					throw new CommandException(ER_CMDNF);
				}
				output = output + "Usage: " + cmd.Usage + "\n";
				output = output + cmd.Description + "\n";
			}
			Write(output);
		}

	}
}
