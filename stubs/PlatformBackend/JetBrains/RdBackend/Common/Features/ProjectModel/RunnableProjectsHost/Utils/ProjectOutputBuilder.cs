// Stand-in for the vendor platform's ProjectOutputBuilder: the protocol's output of a runnable project.
using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.Utils
{
  public static class ProjectOutputBuilder
  {
    public static ProjectOutput Create(RdTargetFrameworkInfo tfm, string exePath, List<string> defaultArguments, string workingDirectory,
      string runtimePath, ConfigurationAndPlatform configurationAndPlatform) =>
      new ProjectOutput(tfm, exePath, defaultArguments, workingDirectory, runtimePath ?? "", configurationAndPlatform);
  }
}
