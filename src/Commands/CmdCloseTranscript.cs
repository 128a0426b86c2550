/*
 * Defines the console command "closetranscript", which takes no arguments and asks the MainClass
 * instance given at construction to close its transcript.
 */
using System;

namespace SystemDotNet.Console.Commands
{
	/// <summary>
	/// Summary description for CmdCloseTranscript.
	/// </summary>
	public class CmdCloseTranscript : CommandBase
	{
        private MainClass m;

		public CmdCloseTranscript(MainClass m)
		{
            this.m = m;
			CMD = "closetranscript";
			USAGE = "closetranscript";
			DESC = "Closes the transcript file";
		}
	
		public override void Execute (string[] args)
		{
            m.CloseTranscript();
		}
	}
}
