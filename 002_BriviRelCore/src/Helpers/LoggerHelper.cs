using System;
using System.Diagnostics;

namespace BriviRel.Core.Helpers
{
    /// <summary>Writes errors to the debug log.</summary>
    public static class LoggerHelper
    {
        public static void WriteError(string source, Exception ex) => Debug.WriteLine($"ERROR {source}: {ex}");
    }
}
