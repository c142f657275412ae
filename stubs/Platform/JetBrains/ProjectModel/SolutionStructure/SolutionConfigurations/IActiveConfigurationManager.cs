// Stand-in for the vendor platform's IActiveConfigurationManager: the build configuration of the
// solution that the IDE builds and runs with.
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public interface IActiveConfigurationManager
  {
    IViewableProperty<ISolutionConfigurationAndPlatform> ActiveConfigurationAndPlatform { get; }
  }
}
