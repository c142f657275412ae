/*
 * Defines a run marker highlighting that exposes its project, target framework and full name.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.RunMarkers

{
  public interface IRunMarkerHighlighting : ICustomAttributeIdHighlighting
  {
    IProject Project { get; }
    TargetFrameworkId TargetFrameworkId { get; }
    string FullName { get; }
  }
}
