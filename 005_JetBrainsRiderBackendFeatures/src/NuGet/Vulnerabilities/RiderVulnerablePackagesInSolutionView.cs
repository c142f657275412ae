/*
 * Tracks vulnerable NuGet packages that some project in the solution references, and streams them
 * to subscribers. Each time the vulnerability tracker changes, Report adds newly qualifying
 * packages to a shared set and fires a signal for each one. View replays that set to a new
 * subscriber and then subscribes it to the signal. Both steps hold the set's monitor, so a package
 * found in between is neither missed nor given twice.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.MelbeTra.Feature.Services.PackageChecker;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.NuGet.Vulnerabilities
{
  [SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class RiderVulnerablePackagesInSolutionView
  {
    private readonly IVulnerablePackagesTracker myVulnerablePackagesTracker;
    private readonly NuGetPackageReferenceTracker myNugetTracker;
    private readonly IShellLocks myLocks;
    /// <summary>
    /// Packages already signalled; entries are never removed, so the signal fires at most once per
    /// package.
    /// </summary>
    private readonly HashSet<INugetPackageName> myReportedNuGets = new HashSet<INugetPackageName>();
    private readonly Signal<INugetPackageName> myNewPackageSignal = new Signal<INugetPackageName>("RiderVulnerablePackagesInSolutionView::NewPackage");

    public RiderVulnerablePackagesInSolutionView(Lifetime lifetime,
      IVulnerablePackagesTracker vulnerablePackagesTracker,
      NuGetPackageReferenceTracker nugetTracker,
      IShellLocks locks)
    {
      myVulnerablePackagesTracker = vulnerablePackagesTracker;
      myNugetTracker = nugetTracker;
      myLocks = locks;
      vulnerablePackagesTracker.Changed.Advise(lifetime, Report);
      // Covers packages known before the first Changed event.
      Report();
    }

    public void View(Lifetime lt, System.Action<INugetPackageName> onPackage)
    {
      lock (myReportedNuGets)
      {
        foreach (var pkg in myReportedNuGets)
        {
          if (ShouldBeReported(pkg))
            onPackage(pkg);
        }

        // Subscribing inside the lock means a concurrent Report fires either before the replay or
        // after this subscription.
        myNewPackageSignal.Advise(lt, onPackage);
      }
    }

    private void Report()
    {
      lock (myReportedNuGets)
      using (myLocks.UsingReadLock())
      {
        foreach (var pkg in myVulnerablePackagesTracker.VulnerablePackages.Keys)
        {
          // A package is marked only once a project references it, so a later call to Report
          // fires it when a reference appears. View checks it again on replay.
          if (ShouldBeReported(pkg) && myReportedNuGets.Add(pkg))
            myNewPackageSignal.Fire(pkg);
        }
      }
    }

    /// <summary>
    /// True when at least one project references this exact id and version.
    /// </summary>
    private bool ShouldBeReported(INugetPackageName pkgName) =>
        myNugetTracker.GetProjectsWithPackage(pkgName.Id, pkgName.Version).Any();
  }
}
