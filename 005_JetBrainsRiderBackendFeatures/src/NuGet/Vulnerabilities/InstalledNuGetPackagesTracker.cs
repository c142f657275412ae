/*
 * Keeps an observable set of installed NuGet packages, each identified by id and original version
 * text, and updates it from the reference tracker. It rebuilds once after the tracker's first
 * processing completes and again on every projects update.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Impl;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.MelbeTra.Feature.Services.PackageChecker;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.NuGet.Vulnerabilities
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class InstalledNuGetPackagesTracker : IPackageCheckerPackagesProvider
  {
    private static readonly ILogger ourLog = Logger.GetLogger<InstalledNuGetPackagesTracker>();
    private readonly CollectionEvents<INugetPackageName> myPackages;
    private readonly NuGetPackageReferenceTracker myNugetTracker;

    public IReadonlyCollectionEvents<INugetPackageName> Packages => myPackages;

    public InstalledNuGetPackagesTracker(Lifetime lifetime, ISolution solution, NuGetPackageReferenceTracker nugetTracker)
    {
      myNugetTracker = nugetTracker;
      // A HashSet backs the collection, so a package with the same id and version is held once.
      myPackages = new CollectionEvents<INugetPackageName>(lifetime, "InstalledNuGetPackagesTracker::Packages", new HashSet<INugetPackageName>(), false, ourLog);

      myNugetTracker.InitialProcessingIsCompleted.WhenTrueOnce(lifetime, () => UpdatePackages());
      myNugetTracker.ProjectsUpdated.Advise(lifetime, () => UpdatePackages());
    }

    private Task UpdatePackages()
    {
      ourLog.Verbose("Updating list of installed packages");
      // A full snapshot of the installed packages is built before the shared set is locked.
      var newPackages = new HashSet<INugetPackageName>();
      foreach (var installedPackage in myNugetTracker.GetAllInstalledPackages())
      {
        newPackages.Add(new NugetPackageNameImpl(installedPackage.PackageIdentity.Id, installedPackage.PackageIdentity.Version.OriginalVersion));
      }

      lock (myPackages)
      {
        // The symmetric difference keeps only the packages present in exactly one set, e.g.
        // current {A, B} and snapshot {B, C} give {A, C}; A is then removed and C added.
        newPackages.SymmetricExceptWith(myPackages);
        foreach (var newPackage in newPackages)
        {
          if (myPackages.Contains(newPackage))
            myPackages.Remove(newPackage);
          else
            myPackages.Add(newPackage);
        }
      }
      // All the work is synchronous, so an already completed task is returned.
      return Task.CompletedTask;
    }
  }
}
