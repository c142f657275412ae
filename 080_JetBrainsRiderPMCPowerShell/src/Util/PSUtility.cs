/*
 * Provides PowerShell helpers for the module. One runs a command with named parameters in the
 * caller's current runspace and returns typed output. The other translates a PowerShell path into
 * a provider path and reports whether it is a file system path and whether the item exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using JetBrains.Rider.PMC.PowerShell.Model;
using Microsoft.PowerShell.Commands;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.PowerShell.Util
{
    internal static class PSUtility
    {
        public static IEnumerable<TOutput> ExecutePSCommand<TOutput>(CommandInfo command,
            IDictionary<string, object> arguments)
        {
            // CurrentRunspace runs the command in the calling thread's runspace and so shares that
            // session's state; the PowerShell object is disposed on return, and the invoked output
            // collection is returned.
            using var ps = System.Management.Automation.PowerShell.Create(RunspaceMode.CurrentRunspace);
            ps.AddCommand(command);

            foreach (var pair in arguments)
            {
                // Each dictionary key becomes a named parameter; an empty dictionary runs the
                // command without parameters.
                ps.AddParameter(pair.Key, pair.Value);
            }

            var output = ps.Invoke<TOutput>();
            return output;
        }

        public static PowerShellPathTranslationResult TryTranslatePSPath(SessionState session, string psPath)
        {
            var isFileSystemPath = false;
            string resultPath = String.Empty;
            bool? exists = null;
            // An invalid path skips translation and yields false, an empty path and a null
            // existence flag.
            if (session.Path.IsValid(psPath))
            {
                try
                {
                    // The path is taken literally, so wildcards are not expanded.
                    exists = session.InvokeProvider.Item.Exists(psPath, false, true);
                    // The unresolved form yields a provider path even for items that do not exist
                    // yet.
                    resultPath = session.Path.GetUnresolvedProviderPathFromPSPath(psPath,
                        out var provider, out _);

                    if (provider.ImplementingType == typeof(FileSystemProvider))
                    {
                        isFileSystemPath = true;
                    }
                }
                catch (Exception ex) when (ex is ProviderNotFoundException or SessionStateException)
                {
                    // eat exceptions due to providers and drives
                }
            }

            return new PowerShellPathTranslationResult(isFileSystemPath, resultPath, exists);
        }
    }
}
