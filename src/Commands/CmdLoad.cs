/*
 * Implements the "load" command. It creates a ModuleBase subclass, chosen by a case-insensitive
 * type name, and registers the instance with the Simulator singleton. The type is looked up in the
 * assembly named as the second argument, or else in the executing assembly. A "-n <name>" switch
 * sets the module's Name before registration. Lookup, creation and assembly failures are raised as
 * CommandException.
 */
using System;
using System.Reflection;

namespace SystemDotNet.Console.Commands
{
	/// <summary>
	/// Summary description for CmdLoad.
	/// </summary>

		public class CmdLoad : CommandBase
	{
		private const string MSG_LOADED = "Succsessfully loaded ";
		private const string ER_LOADFAILED = "Failed to load ";
		private const string ER_NOTFOUND = "Could not find ";
		private const string ER_NOTESTBENCH = "You need to supply a testbench to load";
		private const string ER_NOASSEMBLY = "Could not load assembly";
		private const string ER_INASSEMBLY = " in assembly ";
		private char mname='n';

		SwitchParser sp = new SwitchParser();


		public CmdLoad()
		{
			CMD = "load";
			USAGE = "load <module name> [<assembly name>]";
			DESC = "Loads a testbench or module from an assembly. Case insensitive.\r\nexample: load tbrsa sdncells";
			// An empty-string default makes 'n' a value switch, so SwitchParser takes the token
			// after "-n" as the module name.
			sp.AddSwitch(mname, string.Empty);
		}
		private void Load(string ModuleName, Assembly a)
		{
			Type[] tbTypes = a.GetTypes();
			Type foundType = null;
			// Find testbench in given assembly
			foreach (Type t in tbTypes)
			{
				// The first matching type in GetTypes order wins, and only types derived from
				// ModuleBase are considered.
				if(t.IsSubclassOf(typeof(ModuleBase)) && t.Name.ToLower() == ModuleName.ToLower())
				{	
					foundType = t;
					break;
				}
			}
			// Instantiate testbench
			if(foundType != null)
			{
				try{
					ModuleBase module = (ModuleBase) Activator.CreateInstance(foundType);
					if(sp.CheckSwitch(mname))
						module.Name = (string) sp.SwitchValue(mname);
					// Add module to list of modules in main class
					Simulator.GetInstance().AddModule(module);
					Write(MSG_LOADED+foundType.FullName);
				}
				catch(Exception e)
				{
					// Activator wraps exceptions thrown by a constructor in
					// TargetInvocationException, so the inner exception is reported when there is
					// one.
					if (e.InnerException != null)
						throw new CommandException(ER_LOADFAILED+ModuleName,e.InnerException);
					throw new CommandException(ER_LOADFAILED+ModuleName,e);
				}
			}
			else
			{
                throw new CommandException(ER_NOTFOUND + ModuleName + ER_INASSEMBLY + a.FullName);
			}
		}
		public override void Execute (string[] args)
		{
			// Switches and their values are removed first, so "load -n cpu tbrsa sdncells" leaves
			// ["tbrsa", "sdncells"].
			args = sp.Parse(args);

			string modName = null;
			string asName = null;
			if(args.Length==0)
				throw new CommandException(ER_NOTESTBENCH);
			// An assembly is used only when exactly two positional arguments remain; with three or
			// more, only the first is used.
			if(args.Length==2)
				asName = args[1]; 
			modName = args[0];
                    
			if(asName != null) // Assembly is specified
			{
				Assembly assembly;
				try
				{
					assembly = Assembly.Load(asName);
				}
				catch(Exception e)
				{
					throw new CommandException(ER_NOASSEMBLY, e);
					
				}
				if(assembly == null)
					throw new CommandException("Could not find assembly "+asName);

				Load(modName, assembly);
			}
			else // No assembly specified, load test bench from current assembly
			{
                Load(modName, Assembly.GetExecutingAssembly());
			}
		}
	}
}
