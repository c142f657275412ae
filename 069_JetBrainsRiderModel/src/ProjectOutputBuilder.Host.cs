using System.Collections.Generic;

namespace JetBrains.Rider.Model
{
  /// <summary>The protocol's output of a runnable project, from the parts that its providers know.</summary>
  public static class ProjectOutputBuilder
  {
    public static ProjectOutput Create(RdTargetFrameworkInfo targetFrameworkId, string executablePath, List<string> arguments, string workingDirectory,
      string runtimePath = "", ConfigurationAndPlatform configurationAndPlatform = null, string projectOutputPath = null, string treatAsExternal = null,
      string outputDir = null) =>
      new ProjectOutput(targetFrameworkId, executablePath, arguments, workingDirectory, runtimePath ?? "", configurationAndPlatform);
  }
}
