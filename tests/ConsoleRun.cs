using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace SystemDotNet.Console.Tests
{
	/// <summary>
	/// Runs the built console as a child process in a fresh temporary folder, as its users start it.
	/// </summary>
	public class ConsoleRun
	{
		public string Dir = Path.Combine(Path.GetTempPath(), "sdn-test-" + Guid.NewGuid().ToString("N"));
		public string Out;
		public string Err;

		public ConsoleRun()
		{
			Directory.CreateDirectory(Dir);
		}

		public ConsoleRun With(string file, string text)
		{
			File.WriteAllText(Path.Combine(Dir, file), text);
			return this;
		}

		/// <summary>
		/// Types the input at the prompt and then closes it; a console that has not ended after a
		/// minute is killed and fails the test.
		/// </summary>
		public ConsoleRun Run(string input, params string[] args)
		{
			ProcessStartInfo psi = new ProcessStartInfo("dotnet");
			psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "SystemDotNet.Console.dll"));
			foreach (string arg in args)
			{
				psi.ArgumentList.Add(arg);
			}
			psi.WorkingDirectory = Dir;
			psi.RedirectStandardInput = true;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			using (Process p = Process.Start(psi))
			{
				Task<string> err = p.StandardError.ReadToEndAsync();
				Task<string> output = p.StandardOutput.ReadToEndAsync();
				p.StandardInput.Write(input.Replace("\r", ""));
				p.StandardInput.Close();
				bool ended = p.WaitForExit(60000);
				if (!ended)
				{
					p.Kill(true);
				}
				Assert.True(ended, "the console did not end");
				Out = output.Result;
				Err = err.Result;
				Assert.Equal(0, p.ExitCode);
			}
			return this;
		}

		/// <summary>
		/// The run's output folder under sdndata/.
		/// </summary>
		public string Data
		{
			get
			{
				return Directory.GetDirectories(Path.Combine(Dir, "sdndata"))[0];
			}
		}

		public string Read(string file)
		{
			return File.ReadAllText(Path.Combine(Data, file));
		}
	}
}
