/*
 * Exposes an observable map from each project id to that project's directory path.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder
{
  public interface IRiderProjectDirMap
  {
    [NotNull]
    IViewableMap<RdProjectId, string> ProjectsDirectories { get; }
  }
}
