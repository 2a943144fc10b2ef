/*
 * Writes trace output through System.Diagnostics.Trace, with the category as the Trace category or
 * as a message prefix. TraceIn and TraceOut pair up: TraceIn starts and returns a stopwatch that
 * is handed back to TraceOut, which stops it and logs the elapsed milliseconds.
 */
using System.Diagnostics;
using Stopwatch = BrariVan.Utility.Common.Stopwatch;

namespace BrariVan.Utility.Common.Logging
{
    /// <summary>
    /// Writes category and message to System.Diagnostics.Trace.
    /// </summary>
    public static class Log
    {
        public static Stopwatch TraceIn(string category)
        {
            Trace.WriteLine("Enter", category);
            Stopwatch sw = new Stopwatch();
            sw.Start();
            return sw;
        }

        public static void TraceOut(string category, Stopwatch sw)
        {
            sw.Stop();
            // For example, a call taking 42 ms logs "Exit after 42 ms".
            Trace.WriteLine("Exit after " + sw.ElapsedMilliseconds + " ms", category);
        }

        public static void Debug(string category, string message)
        {
            Trace.WriteLine(message, category);
        }

        public static void InfoForce(string category, string message)
        {
            Trace.TraceInformation(category + ": " + message);
        }

        public static void Warn(string category, string message)
        {
            Trace.TraceWarning(category + ": " + message);
        }
    }
}
