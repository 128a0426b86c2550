/*
 * Sets a module property, written as "set Module.Property value" or "set Module.Property = value".
 * The text before the last dot names the module, which ModuleBase.GetModule looks up among the
 * loaded modules. The rest is the property name, passed with the value string to SetProperty.
 */
using System;

namespace SystemDotNet.Console.Commands
{
	public class CmdSet : CommandBase
	{
		public CmdSet()
		{
			CMD = "set";
			USAGE = "set <property fullname> <value>";
			DESC = "Sets the value of a module property\r\nexample: set TbRsa.Samples 4096";
		}

		public override void Execute(string[] args)
		{
			if (args.Length < 2) 
			{
				throw new CommandException("Not enough arguments");
			}
			string property = args[0];
			string val = args[1];
			if (val.Trim() == "=") 
			{
				if (args.Length < 3) 
				{
					throw new CommandException("Not enough arguments");
				}
				val = args[2];
			}
			if (property.IndexOf(".") == -1)
			{
				throw new CommandException("Missing propertyname");
			}
			// Example: "TbRsa.Sub.Samples" gives module "TbRsa.Sub" and property "Samples". Only
			// one token is taken as the value, and any later words are ignored.
			string mname = property.Substring(0, property.LastIndexOf("."));
			property = property.Substring(property.LastIndexOf(".") + 1);
			ModuleBase module = ModuleBase.GetModule(Simulator.GetInstance().Modules, mname, true);
			if (module == null) 
			{
				throw new CommandException("Could not find module " + mname);
			}
			module.SetProperty(property, val, true);
		}
	}
}
