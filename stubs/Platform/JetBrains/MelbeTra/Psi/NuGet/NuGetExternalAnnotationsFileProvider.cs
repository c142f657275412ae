// Stand-in for the vendor platform's NuGetExternalAnnotationsFileProvider: the code model's external
// annotations that a package of annotations brings, kept up to date with the package's newer
// versions (the update a derived provider queues or skips); a host, as the code model is not here.
using JetBrains.Application;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.Extensions;
using JetBrains.Application.Install.Discovery;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi.Impl.Reflection2.ExternalAnnotations;
using JetBrains.Util;
using JetBrains.Util.Storage.Packages;
using NuGet.Versioning;

namespace JetBrains.MelbeTra.Psi.NuGet
{
  public abstract class NuGetExternalAnnotationsFileProvider
  {
    protected NuGetExternalAnnotationsFileProvider(Lifetime lifetime, ProductSettingsLocation productSettingsLocation,
      ExternalAnnotationsFileProvider externalAnnotationsFileProvider, IExtensionManager extensionManager, IExtensionSourceProvider extensionSourceProvider,
      IApplicationHost applicationHost, IThreading taskHost, ApplicationPackagesLocallyInstalled applicationPackagesLocallyInstalled, ILogger logger)
    {
    }

    protected virtual void QueuePackageUpdateTask(Lifetime lifetime, IApplicationHost applicationHost1, IExtensionManager extensionManager,
      IThreading taskHost, ILogger logger, IJetNugetPackage annotationsPackage, NuGetVersion embeddedVersion, ExtensionFetcher fetcher,
      InstalledExtension installedExtension, LocalPaths localPaths)
    {
    }
  }
}
