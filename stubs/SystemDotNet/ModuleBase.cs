// Stand-in for the simulator library (SystemDotNet): modules, signals and module properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace SystemDotNet
{
	public abstract class ModuleBase
	{
		private string name;

		public List<ModuleBase> Children = new List<ModuleBase>();
		public List<SignalBase> Signals = new List<SignalBase>();

		/// <summary>
		/// The class's name unless one is set.
		/// </summary>
		public string Name
		{
			get
			{
				return name == null ? GetType().Name : name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Searches the modules and, depth first, their children for the one with this name.
		/// </summary>
		public static ModuleBase GetModule(List<ModuleBase> modules, string name, bool caseSensitive)
		{
			foreach (ModuleBase module in modules)
			{
				if (string.Compare(module.Name, name, !caseSensitive) == 0)
				{
					return module;
				}
				ModuleBase child = GetModule(module.Children, name, caseSensitive);
				if (child != null)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// Sets the [ModuleProperty] property of this name, the text converted to its type.
		/// </summary>
		public void SetProperty(string name, string value, bool caseSensitive)
		{
			foreach (PropertyInfo prop in GetType().GetProperties())
			{
				if (string.Compare(prop.Name, name, !caseSensitive) == 0
					&& prop.IsDefined(typeof(ModulePropertyAttribute), true))
				{
					try
					{
						prop.SetValue(this, TypeDescriptor.GetConverter(prop.PropertyType).ConvertFromInvariantString(value), null);
					}
					catch (Exception e)
					{
						throw new CommandException("Cannot set " + Name + "." + prop.Name + " to " + value, e);
					}
					return;
				}
			}
			throw new CommandException(Name + " has no property " + name);
		}
	}

	public class SignalBase
	{
		private string fullname;

		public SignalBase(string fullname)
		{
			this.fullname = fullname;
		}

		public string FullName
		{
			get
			{
				return fullname;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class ModulePropertyAttribute : Attribute
	{
		private string description;

		public ModulePropertyAttribute(string description)
		{
			this.description = description;
		}

		public string Description
		{
			get
			{
				return description;
			}
		}
	}
}
