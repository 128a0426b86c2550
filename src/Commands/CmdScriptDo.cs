/*
 * Runs a script file line by line through CommandFactory. The arguments are rejoined with single
 * spaces so a path containing spaces survives tokenizing. The file is looked for as given, then
 * with ".sdn" appended, then under the startup directory. Include lines are expanded as text
 * before splitting; each non-blank, non-comment line is then executed, and a CommandException from
 * one line is printed without stopping the script.
 */
using System;
using SystemDotNet.Console.Commands;
using SystemDotNet;
using System.IO;
using System.Text.RegularExpressions;

namespace SystemDotNet.Console.Commands
{
	public class CmdScriptDo : CommandBase
	{
		/// <summary>
		/// A line counts as a comment only when, after trimming, it starts with one of these
		/// markers. A marker that follows code on the same line is not stripped.
		/// </summary>
		private String[] comments = {"#", "//"};
		
		public CmdScriptDo()
		{
			CMD = "do";
			USAGE = "do <script path>";
			DESC = "Runs a sdn script. Path can be relative or absolute.\r\nexample: do c:\\scripts\\deltasigma.sdn";
		}

		public override void Execute(string[] args)
		{	
			if (args.Length == 0) 
			{
				throw new CommandException("No filename to load.");
			} 
			else 
			{
				// Build filename
				System.Text.StringBuilder fullpath = new System.Text.StringBuilder();
				foreach (string filepart in args) 
				{
					// The factory drops empty tokens, so several spaces in a path arrive collapsed
					// to one.
					fullpath.Append(filepart + " ");
				}
				string filename = fullpath.ToString().Trim();
				ReadFile(filename); 
			}
		}

		public void ReadFile(string filename) 
		{
			// Check to see if we can find the file
			String file = null;

			if (!File.Exists(filename)) 
			{
				if (File.Exists(filename + ".sdn")) 
				{
					filename += ".sdn";
				} 
				
				else if (File.Exists(Variables.GetInstance().StartupPath + "/" + filename)) 
				{	
					filename = Variables.GetInstance().StartupPath + "/" + filename;
				} 
			
				else 
				{
					throw new CommandException("File does not exist.");
				}
			}

			// At this point we know the filename is right
			file = ReadAllText(filename);
			
			// Search for include statements
			file = ParseIncludeStatements(file);

			// Extract seperate lines
			string[] lines = file.Split('\n', '\r');

			// Run lines
			Write("Running " + filename + " ...");
			int nr = 1;
			// Splitting on both '\n' and '\r' turns each CRLF pair into an extra empty entry,
			// which the length check skips.
			for (int i = 0; i < lines.Length; i++) 
			{
				string line = lines[i].Trim();
				if (line.Length != 0) 
				{
					if (!CheckForComment(line)) 
					{
						try 
						{
							// Script lines go through the factory's full Execute, so they can set
							// variables, open blocks or run another "do". With ThrowExceptions
							// off, the factory reports failures through its Error event, so this
							// catch sees mostly errors raised before dispatch, such as an unknown
							// command.
							CommandFactory.GetInstance().Execute(line);
						}	
						catch (CommandException ce) 
						{
							Write(ce.Message);
							if  (ce.InnerException != null) 
							{
								Write(ce.InnerException.Message);
							}
						}
						nr++;
					}
				}
			}
		}

		private bool CheckForComment(string buffer)
		{
			buffer = buffer.Trim();
			bool isComment = false;
			foreach (string comment in comments)
			{
				if (buffer.StartsWith(comment)) 
				{
					isComment = true;
				}
			}
			return isComment;
		}

		private string ParseIncludeStatements(string content) 
		{
			// Multiline lets ^ match at every line start, so "include" must lead its line
			// (whitespace allowed) in any letter case. The path is the rest of the line, and Trim
			// removes a trailing '\r'. Each pass rescans the whole text, so includes inside
			// included files are expanded too. Include paths are opened as given, without the
			// ".sdn" or startup-path fallbacks.
			Regex r = new Regex(@"^\s*include\s+([^\n]+)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
			while (r.IsMatch(content)) 
			{
				Match m = r.Match(content);
				string filename;
				string fc = "";
				try 
				{
					filename = m.Groups[1].Value.Trim();
					
					fc = ReadAllText(filename);
				} 
				catch (Exception e) 
				{
					throw new CommandException("INCLUDE: " + e.Message);
				}
				// The matched text is replaced in place. The line break after it stays, because
				// [^\n] stops before it.
				content = content.Remove(m.Index, m.Length);
				content = content.Insert(m.Index, fc);
			}
			return content;
		}

		private string ReadAllText(string filename) 
		{
			string content;
			using (StreamReader sr = new StreamReader(filename)) 
			{
				content = sr.ReadToEnd();
			}
			return content;
		}
	}
}
