/*
 * Exception type used to report template and print request errors by message.
 */
using System;

namespace printer
{
    class PrintException : Exception
    {
        public PrintException(string msg) : base(msg) { }
    }
}
