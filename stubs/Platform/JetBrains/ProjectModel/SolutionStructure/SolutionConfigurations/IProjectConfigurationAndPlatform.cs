// Stand-in for the vendor platform's IProjectConfigurationAndPlatform: a configuration of a project
// that a configuration of the solution builds.
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public interface IProjectConfigurationAndPlatform
  {
  }
}
