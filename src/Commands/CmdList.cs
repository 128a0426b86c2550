/*
 * Lists information about loaded modules or about an assembly. The first argument must be a
 * dash-prefixed flag string, and each letter c, m, h, a or p is looked for anywhere in it; the
 * second argument is a name. With "a", the name is loaded as an assembly and each type deriving
 * from ModuleBase is printed. Otherwise each root module in the simulator is walked recursively,
 * and output starts at any module whose Name equals the name exactly. Execute resets the flag
 * fields on every call, and the recursive List reads them.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using System.Text;

namespace SystemDotNet.Console.Commands
{
	public class CmdList : CommandBase
	{
		/// <summary>
		/// These fields carry the parsed switches from Execute into the recursive walk. The factory
		/// keeps this one registered instance, so they must be reset on each run.
		/// </summary>
		bool lchannel = false;
		bool lmodules = false;
		bool assembly = false;
		bool hierarchy = false;
		bool property = false;

		public CmdList()
		{
			CMD = "list|ls";
			USAGE = "list [-[c|m|h] <module name>|-a[m] \u003Cassembly>]";
			DESC = "List signals and modules that are used (that are public) in a module.\r\n"
				+ "  -c: list channels\r\n  -m: list modules\r\n  -h: list all modules under the specified module\r\n"
				+ "  -p: list all module properties\r\n"
				+ "  -a: list all testbenches in a assembly\r\n"
				+ "  name: module name, case sensitive. Can be fullname or just name.\r\n\r\n"
				+ "example: list -chm SdnCells.TestBenches.TbRsa\r\n"
				+ "example: list -a SdnCells";
		}

		public override void Execute(string[] args)
		{
			// Default values
			lchannel = false;
			lmodules = false;
			assembly = false;
			hierarchy = false;
			property = false;

			if (args.Length == 0) 
			{
				throw new CommandException("You must supply some arguments");
			}

			// At least we got one parameter. 
			if (args.Length >= 1) 
			{
				// Letters may appear in any order and unknown letters are ignored, so "-mc" and
				// "-cxm" both select channels and modules. A bare "-" selects nothing, so only the
				// header line of each matching module is printed.
				if (args[0].StartsWith("-")) 
				{
					// This parameter specifies channels, modules, or modules + underlaying hiarchy
					if (args[0].IndexOf("c") > -1) 
					{
						lchannel = true;
					}
					if (args[0].IndexOf("m") > -1) 
					{
						lmodules = true;
					}
					if (args[0].IndexOf("h") > -1) 
					{
						hierarchy = true;
					}
					if (args[0].IndexOf("a") > -1)
					{
						assembly = true;
					}
					if (args[0].IndexOf("p") > -1) 
					{
						property = true;
					}
				} 
				else 
				{
					throw new CommandException(args[0] + " was not recognized");
				}
			}

			// We need exactly two parameters
			if (args.Length != 2) 
			{
				// Any extra word is rejected, so a module or assembly name cannot contain a space.
				throw new CommandException("You must supply a name");
			}

			string mname = args[1];

			// Assembly listing skips the loaded-module check below, so it works before any module
			// is loaded.
			if (assembly) 
			{
				List(mname);
				return;
			}
			
			// Error if there are no modules
			if (Simulator.GetInstance().Modules.Count == 0) 
			{
				throw new CommandException("No modules are loaded");
			}

			foreach (ModuleBase m in Simulator.GetInstance().Modules)
			{
				List(m, mname, false, "");
			}
		}

		/// <summary>
		/// Assembly.Load takes an assembly name, not a file path. A load failure is rethrown as a
		/// CommandException that keeps the original as its inner exception. Only subclasses of
		/// ModuleBase are printed, not ModuleBase itself.
		/// </summary>
		private void List(string assembly_name) 
		{
			Assembly ass;
			// Get assembly
			try 
			{
				ass = Assembly.Load(assembly_name);
			} 
			catch (Exception ne) 
			{
				throw new CommandException(assembly_name + " not found", ne);
			}
			if (ass == null) 
			{
				throw new CommandException(assembly_name + " not found");
			}

			Type[] types = ass.GetTypes();
			foreach (Type type in types)
			{
				if (type.IsSubclassOf(typeof(ModuleBase))) 
				{
					Write(type.FullName);
				}
			}
		}

		/// <summary>
		/// The show flag means an ancestor matched while -h was given, so this module prints too.
		/// The walk goes on below every module, so each module with that name anywhere in the tree
		/// is printed. Example: for "list -mh Top", where Top has child A and A has child B, Top
		/// prints at no indent, A at two spaces and B at four. Without h, only Top prints, and A
		/// appears just in its "Child modules" list.
		/// </summary>
		private void List(ModuleBase parent, string mname, bool show, string indent)
		{
			bool newshow = show;

			// Check to see if this is the module we are looking 
			// for. If it is both here, and under the hierarchy
			// everything should get listed
			if (parent.Name == mname) 
			{
				newshow = true;
			}

			if (newshow) 
			{
				Write(indent + parent.Name + " (" + parent.GetType().FullName + ")");
			}
			if ((newshow) && (lchannel)) 
			{
				if (parent.Signals.Count > 0) 
				{
					Write(indent + "  Signals:");
				}
				foreach (SignalBase sb in parent.Signals) 
				{
					Write(indent + "    " + sb.FullName + " (" + sb.GetType().FullName + ")");
				}
			}
			if ((newshow) && (lmodules)) 
			{
				if (parent.Children.Count > 0) 
				{
					Write(indent + "  Child modules:");
				}
				
				// List child modules of the current module
				foreach (ModuleBase m in parent.Children) 
				{
					Write(indent + "    " + m.Name + " (" + m.GetType().FullName + ")");
				}
			}
			if ((newshow) && (property)) 
			{
				// Display properties here
				// Get properties
				PropertyInfo[] props =  parent.GetType().GetProperties();
				// Look through properties, printing those with the ModulePropertyAttribute
				
				StringBuilder sb = new StringBuilder();
				// GetProperties returns public properties, inherited ones included. Only those
				// carrying ModulePropertyAttribute, also searched on inherited members, are
				// printed.
				foreach (PropertyInfo prop in props)
				{
					// Is there a ModulePropertyAttribute
					object[] attrib = prop.GetCustomAttributes(typeof(ModulePropertyAttribute), true);
					if (attrib.Length > 0) 
					{
						ModulePropertyAttribute mp = (ModulePropertyAttribute) attrib[0];
						sb.Append(indent + "    " + prop.Name + ":");
						sb.Append('\n');
						sb.Append(indent + "      Type: " + prop.PropertyType);
						sb.Append('\n');
						sb.Append(indent + "      Description: " + mp.Description);
						sb.Append('\n');
						// The value is read from the live module instance at the moment of
						// listing.
						sb.Append(indent + "      Value: " + prop.GetValue(parent, null));
						sb.Append('\n');
					}
				}
				string buffer = sb.ToString();
				// The heading prints only when at least one attributed property exists. The buffer
				// already ends in "\n", and the console adds another newline after it.
				if (buffer.Length > 0) 
				{
					Write(indent + "  Properties:");
					Write(buffer);
				}
			}
			foreach (ModuleBase m in parent.Children) 
			{
				if ((newshow) && (hierarchy)) 
				{
					List(m, mname, true, indent + "  ");
				} 
				else 
				{
					List(m, mname, false, indent);
				}
			}
		}
	}
}
