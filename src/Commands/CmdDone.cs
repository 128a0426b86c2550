/*
 * Registers the "done" keyword as a command that keeps the base's empty Execute, so running it
 * does nothing.
 */
using System;

namespace SystemDotNet.Console.Commands
{
	public class CmdDone : CommandBase
	{
		public CmdDone()
		{
			CMD = "done";
		}
	}
}
