using System;
using System.Linq;
using JetBrains.DotTrace.Ide.Core.Common.Interfaces;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Configurations;
using JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations;
using JetBrains.Profiler.Windows.Options;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ShellComponents
{
  /// <summary>
  /// The profiling configurations that the IDE chose last for starting and for attaching, and the
  /// profiling configuration of a session built from one of them with what the IDE adds.
  /// </summary>
  [ShellComponent]
  public class RiderActiveProfileConfiguration
  {
    private readonly ConfigurationStoreManager myStoreManager;
    private ConfigurationId myActiveProfileConfiguration;
    private ConfigurationId myActiveAttachConfiguration;

    public RiderActiveProfileConfiguration(ConfigurationStoreManager storeManager)
    {
      myStoreManager = storeManager;
    }

    /// <summary>
    /// Profiling can start from the solution's host while the solution is open.
    /// </summary>
    public void RegisterSolutionDependencies(Lifetime lifetime, IRdCanStartProfiling host)
    {
      host.CanStartProfiling.Value = true;
      lifetime.OnTermination(() => host.CanStartProfiling.Value = false);
    }

    public void SetActiveProfileConfiguration(ConfigurationView configurationView) => myActiveProfileConfiguration = configurationView?.Id;

    public void SetActiveAttachConfiguration(ConfigurationView configurationView) => myActiveAttachConfiguration = configurationView?.Id;

    /// <summary>
    /// A copy of the active configuration for the source, profiling the IDE's program with its
    /// environment variables; a base configuration given supplies the host parameters.
    /// </summary>
    public ProfileConfiguration BuildProfileConfiguration(ConfigurationSource source, ProfileConfiguration baseConfiguration, IdeProfilingConfiguration ideConfiguration)
    {
      var id = source == ConfigurationSource.Attach ? myActiveAttachConfiguration : myActiveProfileConfiguration;
      var entry = myStoreManager.AllConfigurations.Value.FirstOrDefault(e => e.ConfigurationId.Equals(id));
      if (entry.Configuration == null)
        throw new InvalidOperationException($"No profiling configuration {id} to profile with");

      var configuration = entry.Configuration.Clone();
      configuration.Argument = ideConfiguration.Argument ?? configuration.Argument;
      if (baseConfiguration?.HostParameters != null)
        configuration.HostParameters = baseConfiguration.HostParameters;
      if (ideConfiguration.EnvironmentVariables != null)
      {
        var coreOptions = configuration.CoreOptions as CoreOptions ?? new CoreOptions();
        coreOptions.AdditionalEnvironmentVariables = ideConfiguration.EnvironmentVariables;
        configuration.CoreOptions = coreOptions;
      }
      return configuration;
    }
  }
}
