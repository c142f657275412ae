/*
 * Completes versions of the package named by the bound -Id. CompleteArgument forwards to the
 * static method. That method returns nothing until an id is present, and then sends the id, the
 * optional project name and the typed prefix to the backend model and maps each result through
 * FromRd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Language;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Completers
{
  public class InstalledPackageVersionCompleter : IArgumentCompleter
  {
    public static IEnumerable<CompletionResult> CompleteInstalledPackageVersion(string wordToComplete, IDictionary fakeBoundParameters)
    {
      var packageId = fakeBoundParameters["Id"] as string;
      
      // Versions need a known package, so without a string -Id no backend call is made and an
      // empty sequence is returned.
      if (packageId is null)
      {
        return Array.Empty<CompletionResult>();
      }
      
      var projectName = fakeBoundParameters["ProjectName"] as string;

      var completions = PsModuleExecutionContext.BackendModel.CompleteInstalledPackageVersion.Sync(
        new(
          packageId,
          projectName, 
          wordToComplete
        ), null);
      
      return completions.Select(r => r.FromRd());
    }

    public IEnumerable<CompletionResult> CompleteArgument(string commandName,
      string parameterName,
      string wordToComplete,
      CommandAst commandAst,
      IDictionary fakeBoundParameters)
    {
      return CompleteInstalledPackageVersion(wordToComplete, fakeBoundParameters);
    }
  }
}
