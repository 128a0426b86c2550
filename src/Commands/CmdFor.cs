/*
 * Defines the "for" block command, which repeats the commands collected in its block over an
 * integer range. Execute runs first and reads the loop header into the index name and bounds.
 * ExecuteBlock then runs the range through the CommandFactory singleton.
 */
using System;

namespace SystemDotNet.Console.Commands
{
    public class CmdFor : CommandBlock
    {
        public Guid uniqueID;
        private int startind = 0;
        private string index;
        private int stopind = 1;
        public CmdFor()
            : base()
        {
            uniqueID = Guid.NewGuid();
            CMD = "for";
            CMDEND = typeof(CmdDone);
            USAGE = "";
            DESC = "";
            ShowTranscript = false;
        }
        public override void Execute(string[] args)
        {
            // The header is split on both ':' and '=', so "i=0:5" gives index "i", start 0 and
            // stop 5, and the loop runs i = 0 to 4.
            string switches = args.Length > 0 ? args[0] : "";
            string[] sp = switches.Split(':','=');
            if (sp.Length == 3)
            {
                index = sp[0];
                if (!int.TryParse(sp[1], out startind) || !int.TryParse(sp[2], out stopind))
                {
                    Write("Something is wrong with the for loop on line  "+sp[0]+" "+sp[1]);
                    // A failed TryParse leaves its out value at 0, so both bounds are reset here
                    // to give a single pass.
                    startind = 0;
                    stopind = 1;
                }
            }
            else
                Write("ERROR: something is wrong with for loop");    
        }

        public override void ExecuteBlock()
        {
            CommandFactory cf = CommandFactory.GetInstance();
            for (int i = startind; i < stopind; i++)
            {
                // Each pass first echoes a "### index=value" marker line, then runs every block
                // line in order.
                cf.Execute("echo ### " + index + "=" + i);
                for (int line = 0; line < Commands.Count; line++)
                {
                    cf.Execute(Commands[line]);
                }
            }
        }
    }
}
