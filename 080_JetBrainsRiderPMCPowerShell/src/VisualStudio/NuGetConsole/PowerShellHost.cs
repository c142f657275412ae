/*
 * Reports errors in the PowerShell console. The exception is unwrapped, logged in full, and its
 * message is written with Write-Host in white on dark red. Output goes through the current
 * thread's default runspace, so ReportError needs one to be present.
 */
using System;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Reflection;
using JetBrains.Diagnostics;
using NuGet.VisualStudio;
using AggregateException = System.AggregateException;

namespace JetBrains.Rider.PMC.PowerShell.VisualStudio.NuGetConsole
{
    public class PowerShellHost : IHost
    {
        protected void ReportError(Exception exception)
        {
            exception = UnwrapException(exception);
            LogHelper.Logger.Error(exception);
            WriteErrorLine(exception.Message);
        }

        private static void WriteErrorLine(string message)
        {
            // Without a default runspace there is nowhere to write the message, so this throws
            // instead.
            if (Runspace.DefaultRunspace == null)
            {
                throw new InvalidOperationException("The PowerShell runspace is not available.");
            }

            using (var ps = System.Management.Automation.PowerShell.Create(RunspaceMode.CurrentRunspace))
            {
                // NoNewLine leaves the cursor after the message, so any following output continues
                // on the same line.
                ps.AddCommand("Write-Host")
                    .AddArgument(message)
                    .AddParameter("BackgroundColor", ConsoleColor.DarkRed)
                    .AddParameter("ForegroundColor", ConsoleColor.White)
                    .AddParameter("NoNewLine");
                ps.Invoke();
            }
        }

        private static Exception UnwrapException(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // Only wrapper types that have an inner exception are unwrapped; for example, a
            // TargetInvocationException wrapping an IOException yields the IOException.
            return exception.InnerException != null && (exception is AggregateException || exception is TargetInvocationException)
                ? exception.GetBaseException()
                : exception;
        }
    }
}
