/*
 * Edits coverage configurations, either building a new one or editing an existing one. Each method
 * returns a bool and passes the resulting configuration through an out parameter.
 */
using JetBrains.dotCover.Core.ProfilerConfigurator;

namespace JetBrains.dotCover.ViewModels.Interface
{
  public interface IProfilerConfiguratorPresentation
  {
    bool EditNewConfiguration(out CoverageConfiguration resultingConfiguration);

    bool EditExistingConfiguration(
      CoverageConfiguration sourceConfiguration,
      out CoverageConfiguration resultingConfiguration);
  }
}
