// Stand-in for the model assembly SdnCells: one testbench with one child module, one signal and
// module properties (one of them empty until set), for load, list, set and printstate to work on.
using System;
using SystemDotNet;

namespace SdnCells
{
	public class Rsa : ModuleBase
	{
		private string key;

		[ModuleProperty("Key file")]
		public string Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}
	}
}

namespace SdnCells.TestBenches
{
	public class TbRsa : ModuleBase
	{
		private int samples = 1024;

		public TbRsa()
		{
			Children.Add(new Rsa());
			Signals.Add(new SignalBase("TbRsa.clk"));
		}

		[ModuleProperty("Number of samples to run")]
		public int Samples
		{
			get
			{
				return samples;
			}
			set
			{
				samples = value;
			}
		}
	}
}
