/*
 * Checks the console's script features: variables and their operators, do with comments and
 * include, for-blocks, files written in the run's folder, and shell commands.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SystemDotNet.Console.Tests
{
	public class ScriptTests
	{
		[Fact]
		public void VariablesTakeEachOperatorAndAreSubstitutedInEcho()
		{
			// Traces 2, +3 to 5, *2 to 10, then -1 to 9, /3 to 3 and ^2 to 9, so ^ here raises to
			// a power; echo ends its line with a space.
			ConsoleRun run = new ConsoleRun().Run("$n = 2\n$n += 3\n$n *= 2\necho a=$n\n$n -= 1\n$n /= 3\n$n ^= 2\necho b=$n\nexit\n");
			Assert.Contains("a=10 \n", run.Out);
			Assert.Contains("b=9 \n", run.Out);
		}

		[Fact]
		public void DoRunsScriptsWithCommentsIncludesAndTheStartupFolder()
		{
			// Placed beside the console's dll rather than in the session's folder, and deleted
			// even if the run fails.
			string beside = Path.Combine(AppContext.BaseDirectory, "beside" + Guid.NewGuid().ToString("N") + ".sdn");
			File.WriteAllText(beside, "echo from beside\n");
			ConsoleRun run = new ConsoleRun()
				.With("main.sdn", "# comment one\n// comment two\necho main\ninclude inc.txt\n")
				.With("inc.txt", "echo included\n");
			try
			{
				run.Run("do main\ndo " + Path.GetFileName(beside) + "\ndo missing\nexit\n");
			}
			finally
			{
				File.Delete(beside);
			}
			Assert.Contains("Running main.sdn ...\nmain \nincluded \n", run.Out);
			Assert.DoesNotContain("comment", run.Out);
			Assert.Contains("from beside", run.Out);
			Assert.Contains("ERROR: do: File does not exist.", run.Err);
		}

		[Fact]
		public void ForBlockRunsItsLinesOncePerPass()
		{
			ConsoleRun run = new ConsoleRun().Run("for i:0=3\necho x\ndone\nfor x\ndone\nexit\n");
			// Each pass prints its marker and then its body; the bare for x line is the malformed
			// one, reported on standard output.
			MatchCollection passes = Regex.Matches(run.Out, @"### i=(\d) \nx \n");
			Assert.Equal(3, passes.Count);
			Assert.Equal("2", passes[2].Groups[1].Value);
			Assert.Contains("ERROR: something is wrong with for loop", run.Out);
		}

		[Fact]
		public void CreateAndWriteLineWriteInTheRunsFolder()
		{
			ConsoleRun run = new ConsoleRun().Run("start\ncreate out.txt head\nwriteline out.txt one two\ncreate out.txt\nexit\n");
			Assert.Equal("", run.Read("out.txt"));
			Assert.Equal("head\none two \n", run.Read(Path.GetFileName(run.Data) + "_out.txt"));
		}

		[Fact]
		public void ShellRunsTheCommandAndSavesTheLine()
		{
			ConsoleRun run = new ConsoleRun().Run("start\nshell seq 1 100000\nshell echo hi $transcript\nexit\n");
			// $transcript is replaced by the transcript's path inside the run's folder before the
			// command runs.
			Assert.Matches(@"hi sdndata/\d+/transcript.trn", run.Out);
			// More output than a pipe holds.
			Assert.Contains("\n99999\n100000\n", run.Out);
			Assert.StartsWith("echo hi sdndata/", run.Read("shell.bat"));
		}
	}
}
