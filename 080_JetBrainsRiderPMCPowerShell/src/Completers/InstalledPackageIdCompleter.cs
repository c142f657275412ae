/*
 * Offers PowerShell tab completion for installed package ids. CompleteArgument forwards to the
 * static method. That method reads the already typed -ProjectName from fakeBoundParameters, sends
 * it with the typed prefix to the backend model through Sync, and maps each result through FromRd.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Language;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Completers
{
  public class InstalledPackageIdCompleter : IArgumentCompleter
  {
    public static IEnumerable<CompletionResult> CompleteInstalledPackageId(string wordToComplete, IDictionary fakeBoundParameters)
    {
      // `as string` gives null when -ProjectName is absent or not a string, and that null is
      // passed on as it is.
      var projectName = fakeBoundParameters["ProjectName"] as string;

      var completions = PsModuleExecutionContext.BackendModel.CompleteInstalledPackageId.Sync(
        new(
          projectName, 
          wordToComplete
        ), null);
      
      return completions.Select(p => p.FromRd());
    }
    
    public IEnumerable<CompletionResult> CompleteArgument(
      string commandName,
      string parameterName,
      string wordToComplete,
      CommandAst commandAst,
      IDictionary fakeBoundParameters)
    {
      return CompleteInstalledPackageId(wordToComplete, fakeBoundParameters);
    }
  }
}
