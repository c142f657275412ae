/*
 * Holds a solution-wide set of NuGet package names for the package checker and exposes it as an
 * observable collection, so subscribers see additions as they happen. Every addition goes through
 * a lock, and the collection is backed by a HashSet created for this component's lifetime.
 */
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Impl;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.MelbeTra.Feature.Services.PackageChecker;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.NuGet.Vulnerabilities
{
  [SolutionComponent]
  public class RiderNuGetPackageCheckerPackagesProvider : IPackageCheckerPackagesProvider
  {
    private static readonly ILogger ourLog = Logger.GetLogger<RiderNuGetPackageCheckerPackagesProvider>();
    private readonly CollectionEvents<INugetPackageName> myPackages;
    private readonly object myPackagesLock = new object();

    public RiderNuGetPackageCheckerPackagesProvider(Lifetime lifetime)
    {
      // The collection is tied to the component lifetime and named after the class for logging.
      myPackages = new CollectionEvents<INugetPackageName>(lifetime,
        nameof(RiderNuGetPackageCheckerPackagesProvider) + "::Packages",
        new HashSet<INugetPackageName>(), false, ourLog);
    }

    public IReadonlyCollectionEvents<INugetPackageName> Packages => myPackages;

    public bool IsProjectPackages => false;

    public void Add(INugetPackageName packageName)
    {
      // Serializes concurrent Add calls so the underlying set is never modified by two threads at
      // once.
      lock (myPackagesLock)
      {
        myPackages.Add(packageName);
      }
    }
  }
}
