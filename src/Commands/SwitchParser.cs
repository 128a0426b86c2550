/*
 * Parses command-line switches. Each registered character has a default value whose type sets its
 * kind: a bool is a flag, while a string or int takes the next token as its value. Parse removes
 * switch tokens and their values from the arguments and records what it found, which CheckSwitch
 * and SwitchValue then read.
 */
using System;
using SystemDotNet; 
using System.Collections;

namespace SystemDotNet.Console.Commands {
	/// <summary>
	/// Summary description for SwitchParser.
	/// </summary>
	public class SwitchParser {
		private ArrayList switchindexes = new ArrayList();
		private Hashtable foundswitch = new Hashtable();
		private Hashtable ht = new Hashtable();
		private char[] switchmark = {'/','-'};
		
		private bool argnext = false;
		private char lastswitch;


		public SwitchParser() {}

		public void AddSwitch(char c, object defaultvalue) {
			// The default's runtime type is the only record of the switch kind, so null is
			// rejected, and so is a duplicate character.
			if (defaultvalue == null)
				throw new Exception("Defaultvalue cannot be null. It is used to determine the switch type.");
			if (ht.ContainsKey(c))
				throw new Exception("Parser already contains switch: "+c);

			ht.Add(c,defaultvalue);
		}

		public bool CheckSwitch(char c) {
			if (foundswitch.Contains(c))
				return true;
			return false;
		}

		public object SwitchValue(char c) {
			if (foundswitch.ContainsKey(c))
				return foundswitch[c];
			return null;
		}

		public string[] Parse(string[] args) {
			// Found switches are cleared on each Parse, so results reflect only the latest call.
			foundswitch = new Hashtable();
			ArrayList a = new ArrayList();
            for (int i = 0; i < args.Length; i++)
            {
                if (!FindSwitch(args[i]))
                    a.Add(args[i]);
            }
			return (string[]) a.ToArray(typeof(string));
		}
		
		private bool FindSwitch(string arg)
		{
			// A token following a value switch becomes that switch's value, as text even for int
			// switches, and is dropped from the output.
			if (argnext) {
				if (foundswitch.ContainsKey(lastswitch)) {
					foundswitch[lastswitch] = arg;
				}
				argnext = false;
				lastswitch = 'c';
				return true;
			}
			bool fs = false;
			foreach (char c in switchmark)
			{
				if (arg.StartsWith(c.ToString()))
					fs = true;
			}
			// Any token starting with '/' or '-' is removed even when none of its characters is
			// registered, so a path like "/tmp" disappears.
			if (fs) {
				string switches = arg.Substring(1);
				// Letters can be combined, as in "-ab". When several value switches appear
				// together, the next token goes to the last of them.
				foreach (char c in switches.ToCharArray()) {
					if (ht.ContainsKey(c)) {
						object o = ht[c];
						// Switch kinds are compared by full type name; defaults of other types are
						// ignored.
						switch (o.GetType().FullName) {
							case "System.Boolean":
								foundswitch[c] = true;
								break;
							case "System.String":
								foundswitch[c] = o;
								argnext = true;
								lastswitch = c;
								break;
							case "System.Int32":
								foundswitch[c] = o;
								argnext = true;
								lastswitch = c;
								break;
							default:
								break;
						}
					}
				}
				return true;
			}
			return false;
		}
	}
}
