/*
 * Appends one line to a file in the simulator's output directory, creating the file when absent.
 * Every argument after the filename is followed by a space, so the line keeps a trailing space.
 */
using System;
using System.IO;
using System.Text;

namespace SystemDotNet.Console.Commands
{
	public class CmdWriteLine : CommandBase
	{
		public CmdWriteLine()
		{
			CMD = "writeline";
			USAGE = "writeline <filename> <string>";
			DESC = "Writes <string> to the file <filename>";
		}

		public override void Execute(string[] args)
		{
			// Example: "writeline log.txt a b" appends "a b " and a newline. With only a filename,
			// an empty line is appended.
			if (args.Length > 0) 
			{
				StringBuilder text = new StringBuilder();
				bool first = true;
				foreach (string arg in args)
				{
					if (first) 
					{
						first = false;
					} 
					else
					{
						text.Append(arg);
						text.Append(' ');
					}
				}
				using (StreamWriter sw = new StreamWriter(Simulator.Settings.OutputDir + "/" + args[0], true))
				{
					sw.WriteLine(text.ToString());
					sw.Close();
				}
			}
		}
	}
}
