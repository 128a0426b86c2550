/*
 * Holds process-wide console values in a lazily created single instance: a settable startup path,
 * and the prompt prefix.
 */
using System;


namespace SystemDotNet.Console
{
	/// <summary>
	/// Variables class, holding startup paths etc.
	/// </summary>
	public class Variables
	{
        static Variables variables;
        private string startuppath = "";

		
		private Variables()
		{
            
		}
        public static Variables GetInstance()
        {
            if (variables == null)
            {
                variables = new Variables();
            }

            return Variables.variables;
        }

        public string StartupPath
        {
            get 
            {
                return startuppath;
            }
            set
            {
                startuppath = value;
            }
        }


        public string CmdPrefix
        {
            get {
                // The prompt text is fixed and cannot be changed through this property.
                return "sdn# ";
            }
        }
	}
}
