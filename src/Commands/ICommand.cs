/*
 * Declares the contract each console command implements: execution, undo support, transcript
 * visibility, output events and its name, usage and description.
 */
using System;

namespace SystemDotNet.Console.Commands
{
	//ICOmmand interface
	public interface ICommand
	{
		void Execute(string[]args);
		void Undo();
		bool IsUndoable{get;}
		bool ShowTranscript{get;}
		event StringHandler NewOutput;
		event StringHandler NewCommand;
		string Cmd{get;}
		string Usage{get;}
		string Description {get;}	
	}
}
