/*
 * Picks the one AppleProjectInfo that fits a project by asking every registered
 * IAppleProjectInfoProvider. Each provider returns null for projects it does not handle.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac;

[ShellComponent]
public class AppleProjectInfoProvider
{
  private readonly List<IAppleProjectInfoProvider> myProviders;

  public AppleProjectInfoProvider(IEnumerable<IAppleProjectInfoProvider> providers)
  {
    myProviders = providers.ToList();
  }

  [NotNull]
  public AppleProjectInfo GetAppleProjectInfo([NotNull] IProject project, [CanBeNull] TargetFrameworkId targetFrameworkId = null)
  {
    // Single throws when no provider matches or when more than one does. Each project needs
    // exactly one provider whose condition fits it.
    return myProviders
      .Select(x => x.TryGetAppleProjectInfo(project, targetFrameworkId))
      .WhereNotNull()
      .Single();
  }
}
