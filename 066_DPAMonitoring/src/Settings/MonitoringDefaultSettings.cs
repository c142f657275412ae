/*
 * Seeds the default layer of the monitoring settings with every provider declared in
 * CountersProviders. InitDefaultSettings writes two indexed values per provider, both keyed by the
 * provider name. The first is a false flag in Counters, so no provider starts enabled. The second
 * is the provider GUID in CounterProvidersGuids. The two blocks list the same nine providers in
 * the same order. Adding a provider to only one block would leave a flag without a GUID, or a GUID
 * without a flag.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DPA.Monitoring.Common;
using DPA.Monitoring.Resources;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Application.Settings.Store;
using JetBrains.Application.Settings.WellKnownRootKeys;
using JetBrains.ProjectModel.Settings;
using JetBrains.Util;

namespace DPA.Monitoring.Settings
{
  [ShellComponent]
  internal class MonitoringDefaultSettings : HaveDefaultSettings<MonitoringSettings>
  {
    public MonitoringDefaultSettings([NotNull] ISettingsSchema settingsSchema, [NotNull] ILogger logger) : base(settingsSchema, logger)
    {
    }

    /// <summary>
    /// Writes into the mount point it is given, one key per call. A repeated name would overwrite
    /// the earlier value for that key.
    /// </summary>
    public override void InitDefaultSettings(ISettingsStorageMountPoint mountPoint)
    {
      // Each call stores one dictionary key, the provider name. The value false leaves that
      // provider off until a later layer sets it to true.
      SetIndexedValue(mountPoint, key => key.Counters, CountersProviders.SystemRuntimeProvider.ProviderName, false);
      SetIndexedValue(mountPoint, key => key.Counters, CountersProviders.MicrosoftAspNetCoreHostingProvider.ProviderName,
        false);
      SetIndexedValue(mountPoint, key => key.Counters,
        CountersProviders.MicrosoftAspNetCoreHttpConnectionsProvider.ProviderName, false);
      SetIndexedValue(mountPoint, key => key.Counters,
        CountersProviders.MicrosoftAspNetCoreServerKestrelProvider.ProviderName, false);
      SetIndexedValue(mountPoint, key => key.Counters, CountersProviders.SystemNetHttpProvider.ProviderName, false);
      SetIndexedValue(mountPoint, key => key.Counters, CountersProviders.SystemNetNameResolutionProvider.ProviderName,
        false);
      SetIndexedValue(mountPoint, key => key.Counters, CountersProviders.SystemNetSecurityProvider.ProviderName, false);
      SetIndexedValue(mountPoint, key => key.Counters, CountersProviders.SystemNetSocketsProvider.ProviderName, false);
      SetIndexedValue(mountPoint, key => key.Counters, CountersProviders.MicrosoftEntityFrameworkCoreProvider.ProviderName,
        false);

      // The same names key the GUID table, so any name found in Counters can be looked up here to
      // get its provider GUID.
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.SystemRuntimeProvider.ProviderName,
        CountersProviders.SystemRuntimeProvider.ProviderGuid);
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.MicrosoftAspNetCoreHostingProvider.ProviderName,
        CountersProviders.MicrosoftAspNetCoreHostingProvider.ProviderGuid);
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.MicrosoftAspNetCoreHttpConnectionsProvider.ProviderName,
        CountersProviders.MicrosoftAspNetCoreHttpConnectionsProvider.ProviderGuid);
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.MicrosoftAspNetCoreServerKestrelProvider.ProviderName,
        CountersProviders.MicrosoftAspNetCoreServerKestrelProvider.ProviderGuid);
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.SystemNetHttpProvider.ProviderName,
        CountersProviders.SystemNetHttpProvider.ProviderGuid);
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.SystemNetNameResolutionProvider.ProviderName,
        CountersProviders.SystemNetNameResolutionProvider.ProviderGuid);
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.SystemNetSecurityProvider.ProviderName,
        CountersProviders.SystemNetSecurityProvider.ProviderGuid);
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.SystemNetSocketsProvider.ProviderName,
        CountersProviders.SystemNetSocketsProvider.ProviderGuid);
      SetIndexedValue(mountPoint, key => key.CounterProvidersGuids, CountersProviders.MicrosoftEntityFrameworkCoreProvider.ProviderName,
        CountersProviders.MicrosoftEntityFrameworkCoreProvider.ProviderGuid);
    }

    /// <summary>
    /// Display name of this default layer, read from the resource strings rather than written
    /// inline.
    /// </summary>
    public override string Name => Strings.Settings_Default_Name;
  }
}
