/*
 * Completes project names by passing only the typed prefix, as CompletionArguments, to the backend
 * model and mapping each result through FromRd. The command, the syntax tree and the bound
 * parameters are not used.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Language;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Completers;

public class ProjectNameCompleter : IArgumentCompleter
{
  public static IEnumerable<CompletionResult> CompleteProjectName(string wordToComplete)
  {
    var completions = PsModuleExecutionContext.BackendModel.CompleteProjectName.Sync(
      new CompletionArguments(wordToComplete), null);

    return completions.Select(p => p.FromRd());
  }

  public IEnumerable<CompletionResult> CompleteArgument(
    string commandName,
    string parameterName,
    string wordToComplete,
    CommandAst commandAst,
    IDictionary fakeBoundParameters)
  {
    return CompleteProjectName(wordToComplete);
  }
}
