// Stand-in for the simulator library (SystemDotNet): the delegates and the exception that the console uses.
using System;

namespace SystemDotNet
{
	public delegate void StringHandler(string message);

	public delegate void ProgressHandler(int progress);

	public class CommandException : Exception
	{
		public CommandException(string message) : base(message)
		{
		}

		public CommandException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
