// Stand-in for the vendor platform's helpers of the solution builder: a request with advanced
// settings (which the stand-in's build host does not need).
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public static class SolutionBuilderEx
  {
    public static SolutionBuilderRequest CreateBuildRequest(this ISolutionBuilder builder, IBuildSessionTarget target, IReadOnlyCollection<IProject> projects,
      SolutionBuilderRequestSilentMode silentMode, SolutionBuilderRequestAdvancedSettings advancedSettings) =>
      builder.CreateBuildRequest(target, projects, silentMode);
  }
}
