/*
 * Base for commands that open a block. The factory collects later command lines into Commands
 * until a command whose type equals CmdEnd arrives, then calls ExecuteBlock.
 */
using System;
using System.Collections.Generic;


namespace SystemDotNet.Console.Commands
{
	public abstract class CommandBlock : CommandBase
	{
		public Type CmdEnd 
		{ 
			get 
			{ 
				return (CMDEND); 
			}
		} 

		protected Type CMDEND;  
		private List<string> commands = new List<string>();
		/// <summary>
		/// CommandFactory.Execute fills this with the unsubstituted text of each line received
		/// while this block is innermost.
		/// </summary>
		public List<string> Commands = new List<string>();

		public virtual void ExecuteBlock()
		{
		}



	}
}
