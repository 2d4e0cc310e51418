using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MideLia.StructCore
{
    /// <summary>
    /// A run log: the lines a job reports (e.g. the files an export wrote), kept in memory for the
    /// caller to read back and, when asked, also passed to the trace listeners.
    /// </summary>
    public static class Logger
    {
        private static readonly List<string> _lines = new List<string>();
        private static bool _writeToTrace;
        private static bool _addTimeStamp;

        /// <summary>The lines logged since the last Init that did not keep them.</summary>
        public static IReadOnlyList<string> Lines => _lines;

        /// <summary>
        /// Starts a log: keepExistingLines leaves the lines of the previous run in place,
        /// writeToTrace also passes each line to Trace, addTimeStamp prefixes each line with the time.
        /// </summary>
        public static void Init(bool keepExistingLines, bool writeToTrace, bool addTimeStamp)
        {
            lock (_lines)
            {
                if (!keepExistingLines)
                {
                    _lines.Clear();
                }
                _writeToTrace = writeToTrace;
                _addTimeStamp = addTimeStamp;
            }
        }

        public static void WriteLine(string line)
        {
            var text = _addTimeStamp ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line : line;
            lock (_lines)
            {
                _lines.Add(text);
            }
            if (_writeToTrace)
            {
                Trace.WriteLine(text);
            }
        }
    }
}
