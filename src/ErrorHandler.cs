using System;

///HANDLE RUNTIME ERRORS

namespace SystemDotNet.Console
{
    /// <summary>
    /// Receives the command that failed and its error message.
    /// </summary>
    public delegate void ErrorHandler(string cmd, string message);
}
