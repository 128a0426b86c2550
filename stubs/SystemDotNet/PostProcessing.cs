// Stand-in for the simulator library (SystemDotNet.PostProcessing): lists module property values
// and turns a console transcript into a table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace SystemDotNet.PostProcessing
{
	public class StateVariableLog
	{
		/// <summary>
		/// One line per [ModuleProperty] property: "&lt;module&gt;.&lt;property&gt; = &lt;value&gt;".
		/// </summary>
		public static string ListProperties(ModuleBase module)
		{
			StringBuilder sb = new StringBuilder();
			foreach (PropertyInfo prop in module.GetType().GetProperties())
			{
				if (prop.IsDefined(typeof(ModulePropertyAttribute), true))
				{
					sb.Append(module.Name + "." + prop.Name + " = " + prop.GetValue(module, null) + "\n");
				}
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// Reads a transcript into rows: one per "### name=value" marker that a for-block writes,
	/// holding the last value of each "Name = value" line seen in that pass.
	/// </summary>
	public class TranscriptReader
	{
		private List<string> columns = new List<string>();
		private List<string> labels = new List<string>();
		private List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();

		public TranscriptReader(string transcript)
		{
			Regex marker = new Regex(@"^### (\S+=\S*)");
			Regex value = new Regex(@"^(\S+) = (.*)$");
			Dictionary<string, string> row = new Dictionary<string, string>();
			string label = "";
			foreach (string line in File.ReadAllLines(transcript))
			{
				Match m = marker.Match(line.Trim());
				if (m.Success)
				{
					Add(label, row);
					label = m.Groups[1].Value;
					row = new Dictionary<string, string>();
					continue;
				}
				m = value.Match(line.Trim());
				if (m.Success)
				{
					if (!columns.Contains(m.Groups[1].Value))
					{
						columns.Add(m.Groups[1].Value);
					}
					row[m.Groups[1].Value] = m.Groups[2].Value;
				}
			}
			Add(label, row);
		}

		private void Add(string label, Dictionary<string, string> row)
		{
			// Lines before the first marker make a row only when they hold values.
			if (label != "" || row.Count > 0)
			{
				labels.Add(label);
				rows.Add(row);
			}
		}

		/// <summary>
		/// Writes the table, tab separated, with a header line.
		/// </summary>
		public void Print(string file)
		{
			using (StreamWriter sw = new StreamWriter(file))
			{
				sw.WriteLine("pass\t" + string.Join("\t", columns));
				for (int i = 0; i < rows.Count; i++)
				{
					StringBuilder sb = new StringBuilder(labels[i]);
					foreach (string column in columns)
					{
						string v;
						sb.Append("\t" + (rows[i].TryGetValue(column, out v) ? v : ""));
					}
					sw.WriteLine(sb.ToString());
				}
			}
		}
	}
}
