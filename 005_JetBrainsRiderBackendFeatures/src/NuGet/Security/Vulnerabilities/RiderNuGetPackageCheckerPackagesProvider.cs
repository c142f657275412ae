/*
 * Collects package names added at runtime that are not project packages and offers them to the
 * package checker. The concurrent dictionary acts as a thread-safe set, and the Unit value is only
 * a placeholder.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.MelbeTra.Feature.Services.PackageChecker;

namespace JetBrains.Rider.Backend.Features.NuGet.Security.Vulnerabilities;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class RiderNuGetPackageCheckerPackagesProvider : IPackageCheckerPackagesProvider
{
  private readonly ConcurrentDictionary<INugetPackageName, Unit> myPackages = new();
  
  public ISignal<Unit> OnChanged { get; } = new Signal<Unit>(nameof(RiderNuGetPackageCheckerPackagesProvider) + "::" + nameof(OnChanged));
  
  /// <summary>
  /// Keys returns a snapshot, so names added while a caller enumerates do not show up in that
  /// enumeration.
  /// </summary>
  public IEnumerable<INugetPackageName> Packages => myPackages.Keys;
  public bool IsProjectPackages => false;
  
  public void Add(INugetPackageName packageName)
  {
    // TryAdd fails for a name already present, so duplicates are dropped without firing OnChanged.
    if (myPackages.TryAdd(packageName, Unit.Instance))
    {
      OnChanged.Fire(Unit.Instance);
    }
  }
}
