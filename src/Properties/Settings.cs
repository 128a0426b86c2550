/*
 * Provides a lazily created, shared Settings instance based on ApplicationSettingsBase.
 */
using System;
using System.Configuration;

namespace SystemDotNet.Console.Properties
{
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static object m_SyncObject = new object();
		// Singleton object
		private static Settings m_Value;

		public Settings()
		{
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public static Settings Value
		{
			get
			{
				// The outer check skips the lock once the instance exists; the inner check stops
				// two waiting threads from both creating one.
				if (m_Value == null)
				{
					System.Threading.Monitor.Enter(m_SyncObject);
					try
					{
						if (m_Value == null)
						{
							m_Value = new Settings();
						}
					}
					finally
					{
						System.Threading.Monitor.Exit(m_SyncObject);
					}
				}
				return m_Value;
			}
		}
	}
}
