/*
 * Looks up Apple project info for a project; the target framework id passed in may be null.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac
{
  public interface IAppleProjectInfoProvider
  {
    AppleProjectInfo TryGetAppleProjectInfo([NotNull] IProject project, [CanBeNull] TargetFrameworkId targetFrameworkId);
  }
}
