using System;
using System.Text;
using System.IO;
using System.Diagnostics;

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
			// Registered under two names, "shell" and "!".
			CMD = "shell|!";
			USAGE = "shell <command> <arguments>";
			DESC = "Executes a shell command";
			ShowTranscript = false;
		}
		public override void Execute (string[] args)
		{
			if(args.Length>0){
				StringBuilder sb=new StringBuilder();
				for (int i=1;i<args.Length;i++){
					sb.Append(args[i]);
					sb.Append(" ");
				}
				string cmdargs=sb.ToString();
                // "$transcript" in the arguments is replaced with the transcript path held by
                // MainClass.
                cmdargs = cmdargs.Replace("$transcript", this.m.transcript);
                // The full command line is also written to shell.bat in the output directory.
                using (StreamWriter sw = new StreamWriter(Simulator.Settings.OutputDir + "/shell.bat"))
                {
                    sw.Write(args[0] + " " + cmdargs);
                }
                ProcessStartInfo psi = new ProcessStartInfo(args[0], cmdargs);
				psi.RedirectStandardOutput = true;
				psi.RedirectStandardError = true;
				// Redirecting output requires UseShellExecute to be false.
				psi.UseShellExecute = false;
				Process p = new Process();
				p.StartInfo = psi;
				p.ErrorDataReceived+=new DataReceivedEventHandler(p_OutputDataReceived);
				p.OutputDataReceived+=new DataReceivedEventHandler(p_OutputDataReceived);
				p.Start();
				// After exit, whatever remains on stderr and then stdout is read and sent as
				// messages.
				p.WaitForExit();
				Simulator.GetInstance().SendMessage(p.StandardError.ReadToEnd());
				Simulator.GetInstance().SendMessage(p.StandardOutput.ReadToEnd());
			}
		}

		private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			Simulator.GetInstance().SendMessage(e.Data);
		}
	}
}
