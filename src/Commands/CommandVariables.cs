/*
 * Holds console variables as a name-to-text dictionary whose keys include the leading '$'.
 * InsertVariables substitutes values into command lines, and ParseVariable handles assignment and
 * arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SystemDotNet.Console.Commands {
    public class CommandVariables : Dictionary<string, string> {
        public string InsertVariables(string command) {
            // Matches a line starting with set, write, echo or a $name that contains a later
            // $word; Multiline lets '^' match at the start of any line.
            Regex reg = new Regex("^\\s*(set|write|echo|\\$[^\\s]+).*(\\$\\w+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            if (reg.IsMatch(command)) {
                Match m = reg.Match(command);
                Regex reg2 = new Regex(@"(\$\w+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                // Each name is replaced where it stands, so the text before the search start and
                // longer names that begin with a defined one are kept.
                command = reg2.Replace(command, delegate(Match m2) {
                    string var = m2.Groups[1].Value;
                    // An undefined name is left as written; with $a set to "5", "echo $a $b"
                    // becomes "echo 5 $b".
                    return ContainsKey(var) ? this[var] : var;
                }, -1, m.Groups[1].Index + m.Groups[1].Length);
            }
            return command;
        }

        /// <summary>
        /// cmds is expected as name, operator and value, for example ["$x", "+=", "2"]; any other
        /// length throws.
        /// </summary>
        public void ParseVariable(string var, string[] cmds) {
            if (cmds.Length == 3) {
                switch (cmds[1]) {
                    // Plain assignment stores the text unchanged and creates the variable if
                    // needed.
                    case "=":
                        if (ContainsKey(var))
                            this[var] = cmds[2];
                        else
                            Add(var, cmds[2]);
                        break;
                    case "+=":
                    case "*=":
                    case "-=":
                    case "/=":
                    case "^=":
                    {
                        // A missing variable starts from "0", so "$n += 3" on a new name gives
                        // "3".
                        if (!ContainsKey(var))
                            Add(var, "0");
                        // double.Parse throws FormatException when the operand or the stored value
                        // is not numeric. Example: with $x at "3", "*= 4" stores "12".
                        double f = double.Parse(cmds[2]);
                        double d = double.Parse(this[var]);
                        // The first character of the operator selects the operation.
                        switch (cmds[1][0]) {
                            case '+':
                                d += f;
                                break;
                            case '-':
                                d -= f;
                                break;
                            case '*':
                                d *= f;
                                break;
                            case '/':
                                d /= f;
                                break;
                            case '^':
                                d = Math.Pow(d, f);
                                break;
                            case ',':
                                break;
                            case '.':
                                break;
                        }
                        // The result is stored back as text using the current culture's number
                        // format.
                        this[var] = d.ToString();
                        break;
                    }

                    // With three parts, any other operator leaves the variable unchanged.
                    default:
                        break;
                        
                }
            }
            else
                throw new CommandException("Something is wrong with variable expression " + var);
        }
    }
}
