/*
 * Completes -Source values. CompleteArgument ignores the command, the parameter, the syntax tree
 * and the bound parameters. It passes only the typed prefix, wrapped in CompletionArguments, to
 * the backend model's package source completion, and turns each returned item into a PowerShell
 * CompletionResult with FromRd.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Language;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Completers
{
  /// <summary>
  /// PowerShell completer for the -Source parameter of various
  /// package management cmdlets. Lists package sources on the machine.
  /// </summary>
  public class PackageSourceCompleter : IArgumentCompleter
  {
    public static IEnumerable<CompletionResult> CompletePackageSource(string wordToComplete)
    {
      var completions = PsModuleExecutionContext.BackendModel.CompletePackageSource.Sync(
        new CompletionArguments(wordToComplete), null);

      // Select is lazy, so FromRd runs only as PowerShell enumerates the results, after Sync has
      // already returned them.
      return completions.Select(r => r.FromRd());
    }

    public IEnumerable<CompletionResult> CompleteArgument(
      string commandName,
      string parameterName,
      string wordToComplete,
      CommandAst commandAst,
      IDictionary fakeBoundParameters)
    {
      return CompletePackageSource(wordToComplete);
    }
  }
}
