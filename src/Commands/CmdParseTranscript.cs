/*
 * Closes the console's transcript writer so the file is complete. It then passes the transcript
 * path to TranscriptReader, which prints to the same path with ".sdr" appended.
 */
using System;
namespace SystemDotNet.Console.Commands
{
	public class CmdParseTranscript : CommandBase 
	{
		MainClass m;
		public CmdParseTranscript(MainClass m)
		{
			this.m = m;
			CMD = "parsetranscript";
			USAGE = "parsetranscript";
			DESC = "Parses the transcript file";
		}
		public override void Execute(string[] args)
		{
			// After this, MainClass.Write's transcript write fails on the null writer and is
			// ignored, so later output is no longer recorded in the transcript.
			m.CloseTranscript();
			string transcriptfilename = this.m.transcript;

			SystemDotNet.PostProcessing.TranscriptReader s = new SystemDotNet.PostProcessing.TranscriptReader(transcriptfilename);
			s.Print(transcriptfilename + ".sdr");
			
		}

	}
}
