/*
 * Console entry point. Main records the startup directory and builds MainClass, which registers
 * the commands that need a reference to it and defines the command-line switches. Start parses the
 * switches and "$name=value" arguments and opens the output directory with its transcript and
 * command log. It then runs an optional script, enters the Read loop until the exit flag is set,
 * and closes the writers. Every output line goes to the redirect file or the console, and also to
 * the transcript.
 */
using System;
using SystemDotNet;
using SystemDotNet.Console.Commands;
using System.Collections;
using System.IO;

namespace SystemDotNet.Console
{
	public class MainClass
	{
		/// <summary>
		/// Set by the exit command; Read checks it before each prompt.
		/// </summary>
		public bool exit = false;
		private SwitchParser sp;
		/// <summary>
		/// Switch characters registered with SwitchParser in the constructor, each with its default
		/// value there.
		/// </summary>
		private char runscript = 'f';
		private char redirect = 'o';
		private char silent = 'q';
		private CommandFactory cf;
		private Simulator sim;
		/// <summary>
		/// sw is the optional redirect target, tsw the transcript and csw the log of echoed
		/// commands. InitOutput creates tsw and csw.
		/// </summary>
		private System.IO.StreamWriter sw = null;
		private System.IO.StreamWriter tsw = null;
		private System.IO.StreamWriter csw = null;
		private bool isSilent = false;
		private string outputdir = null;

		internal string transcript;

		public MainClass()
		{
			cf = CommandFactory.GetInstance();
			cf.NewOutput += new StringHandler(WriteOut);
			cf.NewCommand += new StringHandler(WriteCommand);
			cf.Add(new CmdExit(this));
			cf.Error += new ErrorHandler(WriteCommandError);
			cf.Add(new CmdStart(this));
			cf.Add(new CmdCloseTranscript(this));
			cf.Add(new CmdShell(this));
			cf.Add(new CmdParseTranscript(this));

			sp = new SwitchParser();
			sp.AddSwitch(runscript, string.Empty);
			sp.AddSwitch(redirect, "sdn_output.txt");
			sp.AddSwitch(silent, false);
		}
		
		public void StartSim()
		{
			// Each start replaces the simulator and attaches these handlers to the new instance.
			sim = Simulator.GetNew();
			// Uses the directory created by InitOutput, so Start must have run first; before that,
			// outputdir is null.
			Simulator.Settings.OutputDir =  outputdir;
			sim.Message += new StringHandler(WriteOut);
			sim.Error += new StringHandler(WriteError);
			sim.Progress += new ProgressHandler(sim_Progress);
		}
		
		public void Start(string[] args)
		{
			string[] newargs = sp.Parse(args);
			// set variables given on the command line
			foreach (string arg in newargs)
			{
				if (arg.StartsWith("$"))
				{
					// Only "$name=value" with exactly one "=" is used. It becomes the tokens
					// "$name", "=", "value", the same shape as a typed "$name = value" line; for
					// example, "$n=4" gives ["$n", "=", "4"].
					string[] tokens = arg.Split('=');
					if (tokens.Length == 2) 
					{
						ArrayList cmd = new ArrayList();
						cmd.Add(tokens[0]);
						cmd.Add("=");
						cmd.Add(tokens[1]);
						CommandFactory.GetInstance().Variables.ParseVariable(tokens[0], (string[]) cmd.ToArray(typeof(string)));
					}
				}
			}



						
			// When this switch is present, console output is written to this file instead.
			if (sp.CheckSwitch(redirect)) 
			{
				string fname = (string) sp.SwitchValue(redirect);
				sw = new StreamWriter(fname);
			}
			if (sp.CheckSwitch(silent)) 
			{
				isSilent = true;
			}
			if (sp.CheckSwitch(runscript))
			{
				string file = (string) sp.SwitchValue(runscript);
				// With a script, the output folder is named after the script's file name without
				// extension, followed by "_" and the prefix; for example, "run.sdn" goes to
				// "sdndata/run_" plus the prefix.
				InitOutput(System.IO.Path.GetFileNameWithoutExtension(file) + "_" + Simulator.Settings.FileNamePrefix);
				CommandFactory.GetInstance().Execute(
					string.Format("do {0}", file));
				// After the script, input is still read from the console unless the script ran
				// exit.
				Read();
			}
			else 
			{
				InitOutput(Simulator.Settings.FileNamePrefix);
				Read();
			}
			if (sw != null) 
			{
				sw.Close();
			}
			if ( tsw != null)
			{
				tsw.Close();
			}
			if (csw != null)
			{
				csw.Close();
			}


		}
		
		/// <summary>
		/// Closes any earlier writers, so it can be called again. It keeps the transcript path for
		/// CmdParseTranscript. AutoFlush keeps both files current while a run is in progress.
		/// </summary>
		private void InitOutput(string directory)
		{
			outputdir = "sdndata/" + directory;
			if (!System.IO.Directory.Exists(outputdir)) 
			{
				System.IO.Directory.CreateDirectory(outputdir);
			}
			if (tsw != null) 
			{
				tsw.Close();
			}
			if (csw != null)
			{
				csw.Close();
			}
			transcript = outputdir + "/transcript.trn";
			tsw = new StreamWriter(transcript);
			tsw.AutoFlush = true;
			csw = new StreamWriter(outputdir + "/commands.do");
			csw.AutoFlush = true;
		}

		/// <summary>
		/// Runs one input line at a time until exit; the end of input counts as exit.
		/// </summary>
		public void Read()
		{
			while (!exit) 
			{
				// Read from stream
				System.Console.Write(Variables.GetInstance().CmdPrefix);
				// ReadLine returns null at the end of input, which is treated as "exit", so piped
				// input ends the loop.
				String input = System.Console.ReadLine();
				if (input == null) 
				{
					input = "exit";
				}
				try 
				{
					// Variables are substituted here as well as inside the factory's Execute. Only
					// CommandException is caught below; the factory reports or wraps other
					// failures.
					input = cf.Variables.InsertVariables(input);
					cf.Execute(input.Trim());
				} 
				catch (CommandException ce)
				{
					WriteOut(ce.Message);
				}
			}
		}

		[STAThread]
		static void Main(string[] args)
		{ 
			Variables.GetInstance().StartupPath = Path.GetDirectoryName(typeof(MainClass).Assembly.Location);
			MainClass mc = new MainClass();
			mc.Start(args);
		}

		private void WriteOut(string message)
		{
			WriteLine(message);	
		}

		/// <summary>
		/// Called only for commands with ShowTranscript set. It prints the prompt before the
		/// command so the echo looks like typed input, and appends the command to commands.do.
		/// </summary>
		private void WriteCommand(String message)
		{
			Write(Variables.GetInstance().CmdPrefix);
			WriteLine(message);
			csw.WriteLine(message);
		}

		private void WriteError(string message)
		{
			System.Console.Error.WriteLine("ERROR: " + message);
		}

		private void WriteCommandError(string cmd, string message)
		{
			System.Console.Error.WriteLine("ERROR: " + cmd + ": " + message);
		}
		
		/// <summary>
		/// The redirect file takes priority over the console, and the silent switch only mutes the
		/// console. The transcript write is then attempted and any failure ignored, as happens
		/// after CloseTranscript sets it to null.
		/// </summary>
		private void Write(string message) 
		{
			if (sw != null)
			{
				sw.Write(message);
			} 
			else if (!isSilent) 
			{
				System.Console.Out.Write(message);
			}
	
			try 
			{
				tsw.Write(message);
			}
			catch 
			{
			}
		}

		private void WriteLine(string message) 
		{
			Write(string.Concat(message,'\n'));
		}

		/// <summary>
		/// Writes "#" for each update below 100 and a newline at 100.
		/// </summary>
		private void sim_Progress(int progress)
		{
			if (progress == 100) 
			{
				Write("\n");
			} 
			else 
			{
				Write("#");
			}
		}

		/// <summary>
		/// Closing and clearing the writer lets the transcript be read while the console keeps
		/// running.
		/// </summary>
		internal void CloseTranscript() 
		{
			tsw.Close();
			tsw = null;
		} 
	}


}
