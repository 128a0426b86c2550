/*
 * Implements "shell" (alias "!"). It runs an external program, with the first argument as the
 * program and the rest joined as its argument string. Before running, "$transcript" is replaced
 * with the current transcript path from MainClass, and the full command line is written to
 * shell.bat in the output directory. Stderr and stdout are captured and forwarded as Simulator
 * messages.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Threading.Tasks;

namespace SystemDotNet.Console.Commands
{
	/// <summary>
	/// Summary description for CmdShell.
	/// </summary>
	public class CmdShell : CommandBase
	{
        private MainClass m;

		public CmdShell(MainClass m)
		{
            this.m = m;
			CMD = "shell|!";
			USAGE = "shell <command> <arguments>";
			DESC = "Executes a shell command";
			ShowTranscript = false;
		}
		public override void Execute (string[] args)
		{
			if(args.Length>0){
				StringBuilder sb=new StringBuilder();
				// Each argument after the program is followed by a space, so "! dir /b x" gives
				// the argument string "/b x ".
				for (int i=1;i<args.Length;i++){
					sb.Append(args[i]);
					sb.Append(" ");
				}
				string cmdargs=sb.ToString();
                cmdargs = cmdargs.Replace("$transcript", this.m.transcript);
                // StreamWriter replaces any existing shell.bat, so the file holds only the latest
                // command.
                using (StreamWriter sw = new StreamWriter(Simulator.Settings.OutputDir + "/shell.bat"))
                {
                    sw.Write(args[0] + " " + cmdargs);
                }
                // Redirecting the output streams requires UseShellExecute to be false, which is
                // set below.
                ProcessStartInfo psi = new ProcessStartInfo(args[0], cmdargs);
				psi.RedirectStandardOutput = true;
				psi.RedirectStandardError = true;
				psi.UseShellExecute = false;
				Process p = new Process();
				p.StartInfo = psi;
				p.ErrorDataReceived+=new DataReceivedEventHandler(p_OutputDataReceived);
				p.OutputDataReceived+=new DataReceivedEventHandler(p_OutputDataReceived);
				p.Start();
				// Both pipes are read while the command runs, so it never blocks on a full one;
				// after exit, stderr and then stdout are sent as messages.
				Task<string> error = p.StandardError.ReadToEndAsync();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				Simulator.GetInstance().SendMessage(error.Result);
				Simulator.GetInstance().SendMessage(output);
				p.Dispose();
			}
		}

		/// <summary>
		/// Forwards each line event to the Simulator; the event's Data can be null when a stream
		/// closes.
		/// </summary>
		private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			Simulator.GetInstance().SendMessage(e.Data);
		}
	}
}
