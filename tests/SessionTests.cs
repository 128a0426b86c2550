/*
 * Checks the session as a whole: the prompt, the run's folder under sdndata with its command log
 * and transcript, the -q, -f and -o switches, and the help, about, quit, stopwatch and
 * closetranscript commands.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SystemDotNet.Console.Tests
{
	public class SessionTests
	{
		[Fact]
		public void SessionLogsCommandsAndTranscript()
		{
			ConsoleRun run = new ConsoleRun().Run("help\necho hello\nexit\n");
			Assert.StartsWith("sdn# ", run.Out);
			Assert.Matches(@"sdndata[/\\]\d+$", run.Data);
			// Only help and exit are logged to commands.do; the echo line is not.
			Assert.Equal("help\nexit\n", run.Read("commands.do"));
			string transcript = run.Read("transcript.trn");
			Assert.Contains("sdn# help\nCommands:", transcript);
			Assert.Contains("hello", transcript);
			// The end of input ends the session as exit does.
			Assert.Equal("exit\n", new ConsoleRun().Run("echo end\n").Read("commands.do"));
		}

		[Fact]
		public void ScriptSwitchRunsQuietlyInItsOwnFolderWithCommandLineVariables()
		{
			// -q keeps output off the console while the transcript still gets it; the run's folder
			// is named s_ and then digits after the script, and $x=5 after the file name sets a
			// variable.
			ConsoleRun run = new ConsoleRun().With("s.sdn", "echo x=$x\nexit\n").Run("", "-q", "-f", "s.sdn", "$x=5");
			Assert.Matches(@"sdndata[/\\]s_\d+$", run.Data);
			Assert.Contains("x=5", run.Read("transcript.trn"));
			Assert.DoesNotContain("x=5", run.Out);
		}

		[Fact]
		public void OutputSwitchSendsOutputToTheFile()
		{
			ConsoleRun run = new ConsoleRun().Run("echo hello\nexit\n", "-o", "out.txt");
			Assert.Contains("hello", File.ReadAllText(Path.Combine(run.Dir, "out.txt")));
			Assert.DoesNotContain("hello", run.Out);
		}

		[Fact]
		public void HelpListsCommandsAfterAnEmptyLineAndDescribesOne()
		{
			ConsoleRun run = new ConsoleRun().Run("\nhelp\n? run\nhelp nothing\nexit\n");
			Assert.Contains("Command not found:", run.Out);
			Assert.Contains("exit|quit", run.Out);
			Assert.Contains("Usage: run [-w] <time>|all\nRuns the loaded modules", run.Out);
			Assert.Contains("ERROR: help: help: Command not found", run.Err);
		}

		[Fact]
		public void AboutPrintsTheAboutBoxAfterStart()
		{
			ConsoleRun run = new ConsoleRun().Run("start\nabout\nexit\n");
			Assert.Contains("%                 SystemDotNet Console                   %", run.Out);
		}

		[Fact]
		public void QuitStopsARunningSimulationAndEnds()
		{
			ConsoleRun run = new ConsoleRun().Run("start\ninit\nrun 100\nquit\necho after\n");
			// run 100 is given without -w, so quit may arrive while the simulation is still
			// running; quit is logged last and the echo after it never runs.
			Assert.EndsWith("quit\n", run.Read("commands.do"));
			Assert.DoesNotContain("after", run.Out);
		}

		[Fact]
		public void StopwatchLabelsEachTime()
		{
			ConsoleRun run = new ConsoleRun().Run("start\nstopwatch start a\nstopwatch lap l\nstopwatch stop\n"
				+ "stopwatch start b\nstopwatch stop\nexit\n");
			MatchCollection times = Regex.Matches(run.Out, @"STOPWATCH\((\w)\): \d\d:\d\d:\d\d");
			// The lap line comes before a's stop line, so the labels read l, a, b in order.
			Assert.Equal("lab", string.Concat(times[0].Groups[1], times[1].Groups[1], times[2].Groups[1]));
			Assert.Equal(3, times.Count);
		}

		[Fact]
		public void CloseTranscriptKeepsLaterOutputOut()
		{
			// closetranscript ends the transcript but not the output: after still reaches standard
			// output.
			ConsoleRun run = new ConsoleRun().Run("echo before\nclosetranscript\necho after\nexit\n");
			Assert.Contains("after", run.Out);
			Assert.Contains("before", run.Read("transcript.trn"));
			Assert.DoesNotContain("after", run.Read("transcript.trn"));
		}
	}
}
