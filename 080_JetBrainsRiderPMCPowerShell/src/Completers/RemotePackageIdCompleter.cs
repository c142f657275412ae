/*
 * Completes remote package ids along one of two routes. With no -Source bound, the prefix and the
 * prerelease flag go straight to the backend model. With a -Source string, the
 * Complete-RemotePackageId cmdlet is run through PSUtility with Prefix, Source and
 * IncludePrerelease parameters, and its output is taken as CompletionResult items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Language;
using JetBrains.Rider.PMC.PowerShell.Cmdlets;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Completers;

public class RemotePackageIdCompleter : IArgumentCompleter
{
  private const string CommandName = "Complete-RemotePackageId";

  /// <summary>
  /// Built once from the cmdlet type and reused by every completion that names a source.
  /// </summary>
  private static readonly CommandInfo Command = new CmdletInfo(CommandName, typeof(CompleteRemotePackageIdCmdlet));

  public static IEnumerable<CompletionResult> CompleteRemotePackageId(
    string wordToComplete,
    IDictionary fakeBoundParameters)
  {
    var source = fakeBoundParameters["Source"] as string;
    // Any value that is not a bool, including an absent one, counts as false.
    var includePrerelease = fakeBoundParameters["IncludePrerelease"] as bool? ?? false;

    if (source is null)
    {
      var completionArgs = new RemotePackageIdCompletionArguments(includePrerelease, wordToComplete);

      var results = PsModuleExecutionContext.BackendModel.CompleteRemotePackageId.Sync(completionArgs, null);
      
      return results.Select(r => r.FromRd());
    }
    
    var parameters = new Dictionary<string, object>
    {
      { "Prefix", wordToComplete },
      { "Source", source },
      { "IncludePrerelease", includePrerelease }
    };

    return PSUtility.ExecutePSCommand<CompletionResult>(Command, parameters);
  }

  public IEnumerable<CompletionResult> CompleteArgument(
    string commandName,
    string parameterName,
    string wordToComplete,
    CommandAst commandAst,
    IDictionary fakeBoundParameters)
  {
    return CompleteRemotePackageId(wordToComplete, fakeBoundParameters);
  }
}
