// Stand-in for the vendor platform's NuGetInstalledPackageTracker: the packages installed in each
// project of the solution, as the package reference tracker finds them, and a change signal with the
// projects whose packages the reference tracker updated, told off the main thread (where the work of
// its listeners, reading the packages' files, belongs), one change after another.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using NuGet.Packaging.Core;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  [SolutionComponent]
  public class NuGetInstalledPackageTracker
  {
    private readonly ISolution mySolution;
    private readonly NuGetPackageReferenceTracker myReferenceTracker;
    private System.Threading.Tasks.Task myChanges = System.Threading.Tasks.Task.CompletedTask;

    public NuGetInstalledPackageTracker(Lifetime lifetime, ISolution solution, NuGetPackageReferenceTracker referenceTracker)
    {
      mySolution = solution;
      myReferenceTracker = referenceTracker;
      referenceTracker.ProjectsUpdated.Advise(lifetime, projects =>
      {
        var change = new NuGetInstalledPackagesChange(projects.Select(x => x.Project).ToList());
        lock (this) myChanges = myChanges.ContinueWith(_ => { if (lifetime.IsAlive) Changed.Fire(change); }, System.Threading.Tasks.TaskScheduler.Default);
      });
    }

    public ISignal<NuGetInstalledPackagesChange> Changed { get; } = new Signal<NuGetInstalledPackagesChange>();

    /// <summary>The packages of the project, each once, whatever the target frameworks that take it.</summary>
    public IEnumerable<PackageIdentity> GetPackages(IProject project) =>
      myReferenceTracker.GetInstalledPackages(project).Select(x => x.PackageIdentity).Distinct().ToList();

    public IReadOnlyCollection<IProject> GetProjectsWithPackage(PackageIdentity package) =>
      mySolution.GetAllProjects().Where(project => GetPackages(project).Contains(package)).ToList();
  }
}
