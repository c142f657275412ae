/*
 * Exposes the solution's installed NuGet packages to the package checker as project packages,
 * hiding the InstalledNuGetPackagesTracker implementation. Every Changed notification from the
 * installed package tracker is forwarded as an OnChanged fire for as long as the component
 * lifetime lasts.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.MelbeTra.Feature.Services.PackageChecker;
using JetBrains.MelbeTra.Features.Environment.PackageChecker;

namespace JetBrains.Rider.Backend.Features.NuGet.Security.Vulnerabilities;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class RiderInstalledNuGetPackagesTracker : IPackageCheckerPackagesProvider, IHideImplementation<InstalledNuGetPackagesTracker>
{
  private readonly NuGetInstalledPackageTracker myInstalledPackageTracker;
  
  public ISignal<Unit> OnChanged { get; } = new Signal<Unit>(nameof(RiderInstalledNuGetPackagesTracker) + "::" + nameof(OnChanged));

  public RiderInstalledNuGetPackagesTracker(Lifetime lifetime, NuGetInstalledPackageTracker installedPackageTracker)
  {
    myInstalledPackageTracker = installedPackageTracker;
    
    // The subscription is bound to the lifetime, so forwarding stops when the solution component
    // is torn down.
    installedPackageTracker.Changed.Advise(lifetime, _ => OnChanged.Fire(Unit.Instance));
  }
  
  /// <summary>
  /// Each read of Packages calls GetAllPackages(true) again, and the conversion to package names
  /// runs only as the result is enumerated.
  /// </summary>
  public IEnumerable<INugetPackageName> Packages => myInstalledPackageTracker.GetAllPackages(true).Select(i => i.ToPackageName());
  public bool IsProjectPackages => true;
}
