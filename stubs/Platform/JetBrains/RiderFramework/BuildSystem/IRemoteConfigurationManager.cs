// Stand-in for the vendor platform's IRemoteConfigurationManager: hands the solution's configurations
// and the active one to the IDE, which the projects host calls when it has read them.
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;

namespace JetBrains.RiderFramework.BuildSystem
{
  public interface IRemoteConfigurationManager
  {
    void UpdateRemoteActiveConfiguration(ISolutionConfigurationAndPlatformStore store, ISolutionConfigurationAndPlatform activeConfigurationAndPlatform);
  }
}
