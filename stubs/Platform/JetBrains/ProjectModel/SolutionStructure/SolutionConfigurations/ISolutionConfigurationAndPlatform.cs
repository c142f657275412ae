// Stand-in for the vendor platform's ISolutionConfigurationAndPlatform: a build configuration of a
// solution with its platform, known by its uid ("Configuration|Platform").
namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public interface ISolutionConfigurationAndPlatform
  {
    string Uid { get; }
  }
}
