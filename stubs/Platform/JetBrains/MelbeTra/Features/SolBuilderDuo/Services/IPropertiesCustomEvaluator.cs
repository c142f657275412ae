// Stand-in for the vendor platform's IPropertiesCustomEvaluator: evaluates the properties of a project
// of the frameworks it applies to in a session of the MSBuild host, in its own way (running targets
// first, say), where the host would evaluate them plainly.
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.Build;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services
{
  public interface IPropertiesCustomEvaluator
  {
    bool IsApplicable(TargetFrameworkId targetFrameworkId);

    RdEvaluatePropertiesResult Evaluate(IProject project, RdProjectId projectId, IMsBuildSession buildSession,
      IReadOnlyCollection<ProjectPropertiesToEvaluate> propertiesToEvaluate, MsBuildProperties inputProperties);
  }
}
