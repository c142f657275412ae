/*
 * Supplies tab completion for package versions. Without a bound Id it returns nothing. Without a
 * Source it queries the backend model directly with the Id, the prerelease flag and the typed
 * prefix. With a Source it runs the Complete-RemotePackageVersion cmdlet through PSUtility
 * instead.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Rider.PMC.PowerShell.Cmdlets;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;
using System.Management.Automation;
using System.Management.Automation.Language;

namespace JetBrains.Rider.PMC.PowerShell.Completers
{
    /// <inheritdoc />
    public class RemotePackageVersionCompleter : IArgumentCompleter
    {
        private const string CommandName = "Complete-RemotePackageVersion";
        /// <summary>
        /// Built once and reused for every completion that has a source.
        /// </summary>
        private static readonly CommandInfo Command = new CmdletInfo(CommandName, typeof(CompleteRemotePackageVersionCmdlet));

        public static IEnumerable<CompletionResult> CompleteRemotePackageVersion(string wordToComplete, IDictionary fakeBoundParameters)
        {
            // A missing key or a non-string value gives null, which ends completion early.
            string? id = fakeBoundParameters["Id"] as string;
            if (id == null)
            {
                return Array.Empty<CompletionResult>();
            }

            string? source = fakeBoundParameters["Source"] as string;
            // Only a boxed true counts; an absent entry or any other value sends false.
            bool includePrerelease = fakeBoundParameters["IncludePrerelease"] is true;

            if (source == null)
            {
                var rdResults = PsModuleExecutionContext.BackendModel.CompleteRemotePackageVersion.Sync(new RemotePackageVersionCompletionArguments(id, includePrerelease, wordToComplete));
                // Select is lazy, so FromRd runs as PowerShell enumerates the results.
                return rdResults.Select(r => r.FromRd());
            }

            // Example: typing Install-Package Foo -Source s -Version 1. binds Prefix "1.", Id
            // "Foo", Source "s" and IncludePrerelease false.
            Dictionary<string, object?> bindings = new Dictionary<string, object?>
            {
                ["Prefix"] = wordToComplete,
                ["Id"] = id,
                ["Source"] = source,
                ["IncludePrerelease"] = includePrerelease,
            };
            return PSUtility.ExecutePSCommand<CompletionResult>(Command, bindings);
        }

        /// <inheritdoc />
        public IEnumerable<CompletionResult> CompleteArgument(string commandName, string parameterName, string wordToComplete, CommandAst commandAst, IDictionary fakeBoundParameters)
        {
            return CompleteRemotePackageVersion(wordToComplete, fakeBoundParameters);
        }
    }
}
