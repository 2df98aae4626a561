/*
 * Writes through Debug.WriteLine, so nothing is written unless DEBUG is defined.
 */
using System;
using System.Diagnostics;

namespace BriviRel.Core
{
    /// <summary>Writes errors and traces to the debug log.</summary>
    public static class Logger
    {
        public static void WriteError(string source, Exception ex = null) => Debug.WriteLine($"ERROR {source}: {ex}");

        /// <summary>
        /// A null ex gives an empty source and an empty error text.
        /// </summary>
        public static void WriteError(Exception ex) => WriteError(ex?.GetType().Name, ex);

        public static void WriteDebug(string message) => Debug.WriteLine(message);
    }
}
