/*
 * Provides NuGet-based external annotations for Rider by reusing the shared base provider, passing
 * every constructor dependency through unchanged. The only change in behavior is
 * QueuePackageUpdateTask, whose override has an empty body. Any request to queue an update of the
 * annotations package therefore starts no fetch, install or background task from this provider.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.Extensions;
using JetBrains.Application.Extensions.Settings;
using JetBrains.Application.Install.Discovery;
using JetBrains.Application.Parts;
using JetBrains.Application.Platforms;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Impl.Reflection2.ExternalAnnotations;
using JetBrains.MelbeTra.Psi.NuGet;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.Util;
using JetBrains.Util.DataStructures;
using JetBrains.Util.Storage.Packages;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  /// <summary>
  /// Registered as a shared PSI component created asynchronously on the primary thread, and tied by
  /// its zone marker to the outer-world-connect environment zone.
  /// </summary>
  [PsiSharedComponent(Instantiation.ContainerAsyncPrimaryThread)]
  [ZoneMarker(typeof(IOuterWorldConnectEnvZone))]
  public class RiderNuGetExternalAnnotationsFileProvider : NuGetExternalAnnotationsFileProvider
  {
    public RiderNuGetExternalAnnotationsFileProvider(Lifetime lifetime,
      ProductSettingsLocation productSettingsLocation,
      ExternalAnnotationsFileProvider externalAnnotationsFileProvider,
      IExtensionManager extensionManager,
      IExtensionSourceProvider extensionSourceProvider,
      IApplicationHost applicationHost,
      IThreading taskHost,
      ApplicationPackagesLocallyInstalled applicationPackagesLocallyInstalled,
      ILogger logger) : base(lifetime, productSettingsLocation, externalAnnotationsFileProvider, extensionManager, extensionSourceProvider,
      applicationHost, taskHost, applicationPackagesLocallyInstalled, logger)
    {
    }

    /// <summary>
    /// All parameters are ignored and nothing is queued, so whatever annotations package is already
    /// present stays as it is.
    /// </summary>
    protected override void QueuePackageUpdateTask(Lifetime lifetime, IApplicationHost applicationHost1,
      IExtensionManager extensionManager,
      IThreading taskHost, ILogger logger, IJetNugetPackage annotationsPackage, NuGetVersion embeddedVersion,
      ExtensionFetcher fetcher,
      InstalledExtension installedExtension, LocalPaths localPaths)
    {
    }
  }
}
