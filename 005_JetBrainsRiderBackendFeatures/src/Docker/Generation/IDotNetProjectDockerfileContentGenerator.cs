/*
 * Contract for producing Dockerfile text for a project and target framework. Implementations
 * report whether they apply and an integer priority, and at least one must exist.
 */
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Docker.Generation
{
  [DerivedComponentsInstantiationRequirement(InstantiationRequirement.DemandAtLeastOne)]
  public interface IDotNetProjectDockerfileContentGenerator
  {
    bool IsApplicable(IProject project);
    int Priority { get; }
    string Generate(IProject project,
      TargetFrameworkId targetFrameworkId,
      DockerProjectType? projectType,
      VirtualFileSystemPath dockerfileContextPath);
  }
}
