/*
 * Checks that run works only between init and stop, and that usethreads is accepted without any
 * error.
 */
using Xunit;

namespace SystemDotNet.Console.Tests
{
	public class SimulatorTests
	{
		[Fact]
		public void SimulatorRunsOnlyBetweenInitAndStop()
		{
			ConsoleRun run = new ConsoleRun().Run("start\nrun 10\ninit\nrun -w 100\nrun all\nstop\nrun 10\nexit\n");
			Assert.Contains("sdn# start\nSimulation stopped", run.Out);
			// A run of 100 reports progress at 10 through 90, nine marks, before Complete.
			Assert.Matches(@"Running for 100 \.\.\.\n#########\nComplete \(0h, 0m, \d+s, \d+ms\)", run.Out);
			Assert.Contains("Running all", run.Out);
			Assert.Matches(@"ERROR: run: The simulator is not initialized(.|\n)*ERROR: run: The simulator is stopped", run.Err);
		}

		[Fact]
		public void UseThreadsIsAccepted()
		{
			ConsoleRun run = new ConsoleRun().Run("usethreads\nexit\n");
			Assert.Equal("usethreads\nexit\n", run.Read("commands.do"));
			Assert.Equal("", run.Err);
		}
	}
}
