/*
 * Reads the solution's credential-provider preference once, when the component is created, and
 * builds the NuGet credential providers it selects: the front-end protocol provider, the NuGet
 * plugin providers, both with plugins first, or none. The chosen providers go into one
 * RiderNuGetCredentialService, which is registered with the NuGet host and handed to the
 * lifetime's termination. The plugin providers depend on process environment variables, so
 * BuildNuGetPluginCredentialProviders sets those variables before it calls the plugin factory.
 * When the front end has no current solution, nothing is registered.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Runtime;
using JetBrains.Util;
using NuGet.Credentials;
using NuGet.Protocol.Plugins;
using IPluginManager = NuGet.Protocol.Plugins.IPluginManager;
using NuGetHost = JetBrains.ProjectModel.NuGet.Shell.NuGetHost;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider;

[SolutionComponent]
public class NuGetCredentialProviderHost
{
    public NuGetCredentialProviderHost(Lifetime lifetime,
        [NotNull] IShellLocks locks,
        [NotNull] SolutionModel solutionModel,
        [NotNull] ISolution solution,
        [NotNull] NuGetHost nuGetHost,
        [NotNull] RiderNuGetManager rdNuGetManager,
        [NotNull] RiderDotNetCliPathProvider dotNetCliPathProvider)
    {
        // The front-end solution supplies the protocol NuGet host that the front-end provider and
        // the service talk to, so without it the constructor stops before anything is built.
        var rdSolution = solutionModel.TryGetCurrentSolution();
        if (rdSolution == null) return;

        // The preference is read only here, so a later change to the setting does not rebuild the
        // providers for this instance.
        var preference = solution.GetSettingsStore().GetValue((NuGetOptions s) => s.CredentialProviderPreference);

        nuGetHost.Log.Fire(NuGetLogMessage.IdeInfo(string.Format("Credential provider preference: {0}", preference)));

        var rdNuGetHost = rdSolution.GetNuGetHost();
        var credentialProviders = new List<ICredentialProvider>();
        // The array given to the service keeps the order the providers are added in, so
        // PreferNuGetPluginsThenRider places every plugin provider ahead of the front-end
        // provider. A value that matches no case leaves the list empty, and a service with no
        // providers is still registered.
        switch (preference)
        {
            case NuGetOptionCredentialProviderPreference.OnlyRider:
                nuGetHost.Log.Fire(
                    NuGetLogMessage.IdeDebug("Registering credential provider: RiderNuGetCredentialService"));
                credentialProviders.Add(new RiderProtocolFrontEndCredentialProvider(lifetime, rdNuGetHost));
                break;
            case NuGetOptionCredentialProviderPreference.OnlyNuGetPlugins:
                nuGetHost.Log.Fire(NuGetLogMessage.IdeDebug(
                    "Registering credential provider: NuGetPluginsCredentialServiceBuilder - https://github.com/NuGet/Home/wiki/NuGet-Cross-Plat-Credential-Plugin"));
                credentialProviders.AddRange(
                    BuildNuGetPluginCredentialProviders(lifetime, nuGetHost, dotNetCliPathProvider.DotNetCliPath));
                break;
            case NuGetOptionCredentialProviderPreference.PreferNuGetPluginsThenRider:
                nuGetHost.Log.Fire(NuGetLogMessage.IdeDebug(
                    "Registering credential providers: NuGetPluginsCredentialServiceBuilder, then RiderNuGetCredentialService"));
                credentialProviders.AddRange(
                    BuildNuGetPluginCredentialProviders(lifetime, nuGetHost, dotNetCliPathProvider.DotNetCliPath));
                credentialProviders.Add(new RiderProtocolFrontEndCredentialProvider(lifetime, rdNuGetHost));
                break;
            // This returns before the service is created, so no credential service is registered
            // with the NuGet host at all.
            case NuGetOptionCredentialProviderPreference.None:
                nuGetHost.Log.Fire(NuGetLogMessage.IdeDebug("Skipping credential provider registration."));
                return;
        }

        var service = new RiderNuGetCredentialService(lifetime, locks, rdNuGetHost, rdNuGetManager, nuGetHost,
            credentialProviders.ToArray());
        // Registration and termination both use the constructor's lifetime, so the service stays
        // registered for as long as the solution component lives.
        nuGetHost.RegisterNuGetCredentialService(lifetime, service);
        lifetime.OnTermination(service);
    }

    /// <summary>
    /// The variables are set on the whole process before the providers are created, so any plugin
    /// process started later inherits them. Nothing resets them when the lifetime ends.
    /// DOTNET_HOST_PATH is set only when a CLI path is known, and otherwise keeps whatever value
    /// the process already had.
    /// </summary>
    private IEnumerable<ICredentialProvider> BuildNuGetPluginCredentialProviders(Lifetime lifetime,
        [NotNull] NuGetHost nuGetHost, [CanBeNull] string dotNetCliPath)
    {
        if (!string.IsNullOrEmpty(dotNetCliPath))
            Environment.SetEnvironmentVariable("DOTNET_HOST_PATH", dotNetCliPath, EnvironmentVariableTarget.Process);
        Environment.SetEnvironmentVariable("NUGET_PLUGIN_IDLE_TIMEOUT_IN_SECONDS", "120",
            EnvironmentVariableTarget.Process);
        Environment.SetEnvironmentVariable("NUGET_CREDENTIALPROVIDER_VSTS_TOKENTYPE", "SelfDescribing",
            EnvironmentVariableTarget.Process);
        Environment.SetEnvironmentVariable("NUGET_CREDENTIALPROVIDER_SESSIONTOKENCACHE_ENABLED", "True",
            EnvironmentVariableTarget.Process);
        Environment.SetEnvironmentVariable("NUGET_CREDENTIALPROVIDER_ADAL_FILECACHE_ENABLED", "True",
            EnvironmentVariableTarget.Process);

        var nativeLogger = new NuGetNativeLogger(nuGetHost);
        // Passing true lets the plugin providers show interactive dialogs. The call blocks until
        // all providers are built.
        var credentials = NuGetPluginCredentialProvidersFactory.Create(true, nativeLogger);
        lifetime.OnTermination(() =>
        {
            nativeLogger = null!;
            nuGetHost = null!;
        });

        return credentials;
    }
}
