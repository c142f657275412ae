/*
 * Fallback Dockerfile content generator: it accepts every project, reports priority 0 and always
 * returns an empty string after a trace message.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Docker.Generation;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class EmptyDockerfileContentGenerator: IDotNetProjectDockerfileContentGenerator
{
  private ILogger myLogger;

  public EmptyDockerfileContentGenerator(ILogger logger)
  {
    myLogger = logger;
  }

  public bool IsApplicable(IProject project)
  {
    return true;
  }

  /// <summary>
  /// Zero is below the priority of 1 reported by DefaultDotNetProjectDockerfileContentGenerator.
  /// </summary>
  public int Priority => 0;
  
  public string Generate(IProject project, TargetFrameworkId targetFrameworkId, DockerProjectType? projectType, VirtualFileSystemPath dockerfileContextPath)
  {
    myLogger.Trace("Generating empty Dockerfile content");
    return string.Empty;
  }
}
