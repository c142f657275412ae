// Stand-in for the vendor platform's ISolutionConfigurationAndPlatform: a configuration of the
// solution (such as Debug|Any CPU), or the missing one.
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public interface ISolutionConfigurationAndPlatform
  {
  }
}
