// Stand-in for the vendor platform's DefaultActiveConfigurationManager: the configuration of the
// solution that builds and runs it.
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public class DefaultActiveConfigurationManager
  {
    public IProperty<ISolutionConfigurationAndPlatform> ActiveConfigurationAndPlatform { get; } =
      new Property<ISolutionConfigurationAndPlatform>("ActiveConfigurationAndPlatform", MissingSolutionConfigurationAndPlatform.Instance);
  }
}
