/*
 * Launches Unity under coverage profiling. It resolves a configuration factory and a profiler
 * launcher from the host container, then builds a configuration for profiling without tests and
 * fills it from the service parameters: Unity path and arguments, manual control, debugging
 * allowed, and coverage and attribute filters. Profiling then starts with the given results
 * handler, which receives the session's events. The returned instance describes the launched
 * process.
 */
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.dotCover.ClientCore.ProfilerLauncher.Model.Interface;
using JetBrains.dotCover.Shared.DotCoverHost;
using JetBrains.dotCover.UnityService.Parameters;
using JetBrains.Profiler.Configuration.Options;
using JetBrains.Profiler.Profile;
using JetBrains.ProfilingInstance;

namespace JetBrains.dotCover.UnityService
{
  internal static class UnityCoverageStarter
  {
    public static IProfilingInstance StartCoverage([NotNull] UnityServiceConfigParameters configParameters,
                                                   [NotNull] IDotCoverHost host,
                                                   [NotNull] IProfilerResultsHandler coverageResultsHandler)
    {
      var container = host.GetContainer();
      var configurationFactory = container.GetComponent<IConfigurationFactory>();
      var profilerLauncher = container.GetComponent<IProfilerLauncher>();

      var configuration = configurationFactory.CreateConfiguration(ConfigurationContext.ProfilingWithoutTest);
      configuration.SetUnityArgument(configParameters.UnityPath, configParameters.UnityArgs, null);
      configuration.SetControlKindSettings(ControlKind.Manual, null);
      configuration.SetDebugAllowed(true);
      configuration.SetFilters(configParameters.CoverageFilters);
      configuration.SetAttributeFilters(configParameters.AttributeFilters);
      // The core configuration is optional; when it is null, the factory's default is left in
      // place.
      if (configParameters.CoreConfiguration != null)
        configuration.SetCoreConfiguration(configParameters.CoreConfiguration.Value);
      return profilerLauncher.StartProfiling(configuration, coverageResultsHandler, null, null, null);
    }
  }
}
