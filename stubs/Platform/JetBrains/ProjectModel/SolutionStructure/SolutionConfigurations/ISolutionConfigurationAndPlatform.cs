// Stand-in for the vendor platform's ISolutionConfigurationAndPlatform: a configuration of the
// solution with its platform (such as Debug|Any CPU), known by its uid ("Configuration|Platform"),
// or the missing one.
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public interface ISolutionConfigurationAndPlatform
  {
    string Uid { get; }
  }
}
