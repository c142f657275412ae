// Stand-in for the vendor platform's IMsBuildSession: a session of the MSBuild host in which targets
// of a project run and its properties are evaluated, with the properties that a build passes.
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.Util;

namespace JetBrains.Platform.MsBuildHost.Build
{
  public interface IMsBuildSession
  {
    RdCustomTargetResult ExecuteCustomTargetSync(string targetName, RdProjectId projectId, VirtualFileSystemPath projectFile,
      MsBuildProperties properties, IReadOnlyCollection<ProjectPropertiesToEvaluate> propertiesToEvaluate);

    /// <summary>The properties' values after the target has run (as evaluated, with no target).</summary>
    RdEvaluatePropertiesResult EvaluatePropertiesSync(RdProjectId projectId, VirtualFileSystemPath projectFile,
      IReadOnlyCollection<ProjectPropertiesToEvaluate> propertiesToEvaluate, MsBuildProperties properties, string targetName);
  }
}
