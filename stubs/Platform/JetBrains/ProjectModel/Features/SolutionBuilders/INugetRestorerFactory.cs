// Stand-in for the vendor platform's INugetRestorerFactory: restores the packages of a build's
// projects (the build host's `dotnet build` restores them itself).
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public interface INugetRestorerFactory
  {
  }
}
