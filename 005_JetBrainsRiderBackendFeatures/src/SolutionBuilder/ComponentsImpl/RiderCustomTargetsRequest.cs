/*
 * Supplies four extra MSBuild target names, Pack, Package, Publish and WebPublish, as a project
 * target request; each read of TargetNames builds a new array.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.ComponentsImpl
{
  [ShellComponent]
  public class RiderCustomTargetsRequest : IMsBuildProjectTargetRequest
  {
    [NotNull]
    public IEnumerable<string> TargetNames
    {
      get { return new[] {"Pack", "Package", "Publish", "WebPublish"}; }
    }
  }
}
