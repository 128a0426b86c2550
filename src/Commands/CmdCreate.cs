/*
 * Creates an empty file in the configured output directory and can write a heading line into it.
 * An existing file of that name is first renamed with the settings' FileNamePrefix and an
 * underscore put in front of its name.
 */
using System;
using System.IO;

namespace SystemDotNet.Console.Commands
{
	public class CmdCreate : CommandBase
	{
		public CmdCreate()
		{
			CMD = "create";
			USAGE = "create <filename> [heading]";
			DESC = "Makes a new file named <filename>. If it exists it copies the file to [ticks]_<filename>.";
		}

		public override void Execute(string[] args)
		{
			// With no arguments nothing is created.
			if (args.Length > 0) 
			{
				string fname = Simulator.Settings.OutputDir + "/" + args[0];
				if (File.Exists(fname)) 
				{
					File.Move(fname, Simulator.Settings.OutputDir + "/" + Simulator.Settings.FileNamePrefix + "_" + args[0]);
				}
				// Creating and then closing the file leaves it empty. WriteAllText below
				// overwrites it when a heading is given.
				FileStream fs = File.Create(fname); 
				fs.Close();
				if (args.Length > 1) 
				{
					File.WriteAllText(fname, args[1] + "\n");
				}
			}
		}

	}
}
