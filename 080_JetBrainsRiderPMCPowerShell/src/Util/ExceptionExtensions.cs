/*
 * Strips wrapper exceptions: an AggregateException or TargetInvocationException that has an inner
 * exception yields its innermost base exception, and any other exception comes back unchanged.
 */
using System;
using System.Management.Automation;
using System.Reflection;

namespace JetBrains.Rider.PMC.PowerShell.Util
{
    public static class ExceptionExtensions
    {
        public static Exception Unwrap(this Exception exception)
        {
            return exception.InnerException != null
                   && exception is AggregateException or TargetInvocationException
                ? exception.GetBaseException()
                : exception;
        }
    }
}
