/*
 * Extension helpers that report NuGet cmdlet work to the console through ICmdletOperations. They
 * print planned project actions, expand a signature failure into its individual issues, and turn
 * user-supplied project names into distinct NuGet projects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;
using JetBrains.Rider.PMC.Plugin.Protocol;
using NuGet;
using NuGet.Common;
using NuGet.PackageManagement;
using NuGet.ProjectManagement;
using NuGet.Packaging.Signing;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Util
{
  /// <summary>
  /// Provides extension methods for <see cref="ICmdletOperations"/> instances.
  /// </summary>
  public static class CmdletExecutionSessionExtensions
  {
    /// <summary>
    /// Writes the specified actions to the NuGet console.
    /// </summary>
    /// <param name="operations">The <see cref="ICmdletOperations"/> to which the message should be reported.</param>
    /// <param name="actions">The actions to write.</param>
    public static void WriteNuGetProjectActions(this ICmdletOperations operations,
      NuGetProjectAction[] actions)
    {
      // An empty action array prints one explanatory line rather than nothing.
      if (actions.IsEmpty())
      {
        operations.WriteMessage(RdMessageLevel.Info,
          "No package actions available to be executed.");
      }
      else
      {
        foreach (var action in actions)
          operations.WriteMessage(RdMessageLevel.Info,
            $"{action.NuGetProjectActionType} {action.PackageIdentity}");
      }
    }

    /// <summary>
    /// Reports a signing failure on the console: the exception's own message first, then every
    /// issue from all verification results, each with its own level and code.
    /// </summary>
    public static void HandleSignatureException(this ICmdletOperations operations,
      SignatureException ex)
    {
      if (!string.IsNullOrEmpty(ex.Message))
      {
        var logMessage = ex.AsLogMessage();
        operations.WriteMessage(logMessage.Level.ToRd(), logMessage.FormatWithCode());
      }
      
      if (ex.Results != null)
      {
        var issues = ex.Results.SelectMany(p => p.Issues).ToList();

        foreach (var issue in issues)
          operations.WriteMessage(issue.Level.ToRd(), issue.FormatWithCode());
      }
    }
    
    /// <summary>
    /// Resolves each name in namesToMatch against allProjectNames one at a time. It stops as soon
    /// as the lifetime ends.
    /// </summary>
    public static async Task<IEnumerable<NuGetProject>> MatchProjectNamesAsync(
      this ICmdletOperations operations,
      Lifetime lifetime, List<string> namesToMatch, List<string> allProjectNames, PMCNuGetSolutionManager nuGetSolutionManager)
    {
      var result = new List<string>();
      foreach (var projectName in namesToMatch)
      {
        lifetime.ThrowIfNotAlive();
        
        // A null result means no project matched; it is reported and treated as an empty match
        // list, so the other names are still processed.
        var matches = (await operations.GetMatchesAsync(lifetime, allProjectNames, projectName))?.ToArray();

        if (matches == null)
        {
          operations.WriteMessage(RdMessageLevel.Error, $"Project '{projectName}' was not found.");
          matches = Array.Empty<string>();
        }

        result.AddRange(matches);
      }

      // Names that produce no NuGet project are dropped. Projects matched by several names appear
      // once, compared by full path; GetFullPath throws if that metadata is missing.
      return result
        .Select(nuGetSolutionManager.GetNuGetProject)
        .Where(p => p != null)
        .Distinct(p => p.GetFullPath())
        .ToList();
    }
  }
}
