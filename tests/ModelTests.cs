/*
 * Drives the console with typed input to load the SdnCells testbench and check how list, set,
 * printstate and parsetranscript show and change its module properties.
 */
using Xunit;

namespace SystemDotNet.Console.Tests
{
	public class ModelTests
	{
		/// <summary>
		/// Starts the simulator and loads the testbench twice, the second copy named X, so each
		/// test can address the two copies apart.
		/// </summary>
		private const string Load = "start\nload tbrsa sdncells\nload -n X tbrsa sdncells\n";

		[Fact]
		public void LoadAddsTestbenchesByNameOnly()
		{
			ConsoleRun run = new ConsoleRun().Run(Load + "load nothing sdncells\nlist -m X\nexit\n");
			Assert.Contains("Succsessfully loaded SdnCells.TestBenches.TbRsa\n", run.Out);
			Assert.Contains("X (SdnCells.TestBenches.TbRsa)", run.Out);
			Assert.Contains("ERROR: load: Could not find nothing in assembly SdnCells", run.Err);
		}

		[Fact]
		public void ListShowsAssembliesSignalsChildrenAndProperties()
		{
			ConsoleRun run = new ConsoleRun().Run("load tbrsa sdncells\nlist -a SdnCells\nlist -chmp TbRsa\nlist -p Rsa\nlist\nlist -c\nexit\n");
			Assert.Contains("\nSdnCells.TestBenches.TbRsa\n", run.Out);
			Assert.Contains("TbRsa (SdnCells.TestBenches.TbRsa)\n  Signals:\n    TbRsa.clk (SystemDotNet.SignalBase)\n"
				+ "  Child modules:\n    Rsa (SdnCells.Rsa)\n  Properties:\n    Samples:\n      Type: System.Int32\n"
				+ "      Description: Number of samples to run\n      Value: 1024\n", run.Out);
			// A property that holds nothing is listed with an empty value.
			Assert.Contains("Key:\n      Type: System.String\n      Description: Key file\n      Value: \n", run.Out);
			// The bare list and list -c lines, which name no module, are the inputs left to raise
			// these two errors.
			Assert.Contains("ERROR: list: You must supply some arguments", run.Err);
			Assert.Contains("ERROR: list: You must supply a name", run.Err);
		}

		[Fact]
		public void SetChangesTheNamedModulesProperty()
		{
			// Uses both the spaced and the = form of set; X ends at 7 and TbRsa at 4096, so each
			// set reaches only the named copy.
			ConsoleRun run = new ConsoleRun().Run(Load + "set TbRsa.Samples 4096\nset X.Samples = 7\nset Nope.Samples 1\nlist -p X\nlist -p TbRsa\nexit\n");
			Assert.Contains("X (SdnCells.TestBenches.TbRsa)\n  Properties:\n    Samples:\n      Type: System.Int32\n"
				+ "      Description: Number of samples to run\n      Value: 7\n", run.Out);
			Assert.Contains("Value: 4096\n", run.Out);
			Assert.Contains("ERROR: set: Could not find module Nope", run.Err);
		}

		[Fact]
		public void PrintStateListsEachModulesProperties()
		{
			ConsoleRun run = new ConsoleRun().Run(Load + "printstate TbRsa X\nexit\n");
			Assert.Contains("TbRsa.Samples = 1024\nX.Samples = 1024\n", run.Out);
		}

		[Fact]
		public void ParseTranscriptTabulatesEachPass()
		{
			ConsoleRun run = new ConsoleRun()
				.With("p.sdn", "start\nload tbrsa sdncells\nfor i:0=3\n$n += 100\nset TbRsa.Samples $n\nprintstate TbRsa\ndone\nparsetranscript\nexit\n")
				.Run("", "-f", "p.sdn");
			// Passes i=0, 1 and 2 each add 100 to $n, which is not set before the loop, giving
			// 100, 200 and 300; no row comes before i=0.
			Assert.Equal("pass\tTbRsa.Samples\ni=0\t100\ni=1\t200\ni=2\t300\n", run.Read("transcript.trn.sdr"));
		}
	}
}
