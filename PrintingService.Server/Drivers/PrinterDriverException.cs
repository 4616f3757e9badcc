/*
 * Declares a serializable ApplicationException subtype that carries a message and, optionally, the
 * exception that caused it.
 */
using System;

namespace PrintingService.Drivers
{
    [Serializable]
    internal class PrinterDriverException : ApplicationException
    {
        public PrinterDriverException(string msg) : base(msg)
        { }

        /// <summary>
        /// Passing the caught exception here keeps it as InnerException, so its type and stack
        /// trace stay available.
        /// </summary>
        public PrinterDriverException(string msg, Exception innerException) : base(msg, innerException)
        { }
    }
}
