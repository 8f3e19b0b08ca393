/*
 * Log levels, numbered implicitly from zero in declaration order, so Trace is 0 and Resp is 5.
 */
using System;

namespace GartaZa
{
    [Flags]
    public enum LogLevel
    {
        Trace,
        Debug,
        Warning,
        Error,
        Req,
        Resp
    }
}
