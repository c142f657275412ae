/*
 * Converts between the Rider protocol's configuration-and-platform model and the project model's
 * configuration interface.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Rider.Model;

namespace DPA.Core.Util
{
  public static class SolutionConfigurationsEx
  {
    public static string CreateSolutionConfigurationAndPlatform([CanBeNull] RdConfigurationAndPlatform configurationAndPlatform)
    {
      // A null protocol value maps to the missing-configuration singleton, so the method returns
      // that instance's Uid instead of null.
      ISolutionConfigurationAndPlatform model = configurationAndPlatform != null
        ? new SolutionConfigurationAndPlatform(configurationAndPlatform.Configuration, configurationAndPlatform.Platform)
        : MissingSolutionConfigurationAndPlatform.Instance;
      return model.Uid;
    }


    [CanBeNull]
    public static RdConfigurationAndPlatform CreateRdConfigurationAndPlatform([CanBeNull] ISolutionConfigurationAndPlatform configurationAndPlatform)
    {
      // Only the concrete SolutionConfigurationAndPlatform converts; null, the missing singleton
      // or any other implementation yields null, so the two methods do not round-trip the missing
      // case.
      if (configurationAndPlatform is SolutionConfigurationAndPlatform { } model)
        return new RdConfigurationAndPlatform(model.Configuration, model.Platform);

      return null;
    }
  }
}
