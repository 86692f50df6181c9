// Stand-in for SharpDevelop's ICSharpCode.Core (no registry serves it): only what the formulas call.
using System;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Writes the log of T's messages to standard error.
    /// </summary>
    public static class LoggingService<T>
    {
        public static void Error(object message)
        {
            Console.Error.WriteLine("ERROR [" + typeof(T).FullName + "] " + message);
        }
    }
}
