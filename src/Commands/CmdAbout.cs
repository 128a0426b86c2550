/*
 * Builds a fixed multi-line banner about the simulator and hands it to the simulator singleton's
 * SendMessage, not to the command's own Write and NewOutput event.
 */
using System;
using System.Text;

namespace SystemDotNet.Console.Commands
{
	public class CmdAbout : CommandBase
	{
		public CmdAbout()
		{
			CMD = "about";
			DESC = "Prints About ";
		}

		public override void Execute(string[] args)
		{
			// Each appended line ends in "\n", so once sent the banner prints as separate lines.
			StringBuilder sb = new StringBuilder();
			sb.Append("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%\n"); 
			sb.Append("%                 SystemDotNet Console                   %\n"); 
			sb.Append("%              Copyright Jonas Example 2005              %\n"); 
			sb.Append("%       http://www.projects.example/systemdotnet         %\n"); 
			sb.Append("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%\n"); 
			sb.Append("% SystemDotNet is a discrete time event-driven simulator %\n"); 
			sb.Append("% SystemDotNet is based on the principles of SystemC and %\n"); 
			sb.Append("% the first published digital simulator using Microsoft  %\n"); 
			sb.Append("% .NET Technology [DATE04,Lapalme].                      %\n"); 
			sb.Append("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%\n"); 
			Simulator.GetInstance().SendMessage(sb.ToString());
		}
	}
}
