// Stand-in for the vendor platform's restorer of packages before a build: the build host's
// `dotnet build` restores the packages itself, so nothing runs before it.
namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  [SolutionComponent]
  public class NugetRestorerFactory : INugetRestorerFactory
  {
  }
}
