// Stand-in for the vendor platform's NuGetPackageReferenceTracker: the packages that each project of
// the solution references (its PackageReference items, as MSBuild evaluates them), at the versions
// that the project's restore resolved, else at the least version that the project asks for. It
// computes them when asked, so its first processing is complete from the start; an update that is
// asked for tells the listeners the packages of the projects as they are then.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  [SolutionComponent]
  public class NuGetPackageReferenceTracker
  {
    private readonly NuGetLockFileTracker myLockFileTracker;
    private readonly ISolution mySolution;
    private readonly INuGetSolutionManager mySolutionManager;

    public NuGetPackageReferenceTracker(NuGetLockFileTracker lockFileTracker, ISolution solution, INuGetSolutionManager solutionManager)
    {
      myLockFileTracker = lockFileTracker;
      mySolution = solution;
      mySolutionManager = solutionManager;
    }

    public JetBrains.DataFlow.IProperty<bool> InitialProcessingIsCompleted { get; } = new JetBrains.DataFlow.Property<bool>("NuGetPackageReferenceTracker.InitialProcessingIsCompleted") { Value = true };
    public ISignal<NuGetProjectWithReferences[]> ProjectsUpdated { get; } = new Signal<NuGetProjectWithReferences[]>();
    public ISignal<NuGetProjectWithReferences[]> ProjectsUpdatedInitial { get; } = new Signal<NuGetProjectWithReferences[]>();

    /// <summary>The projects of an update, after those of ProjectsUpdated have heard of it.</summary>
    public ISignal<NuGetProjectWithReferences[]> ProjectsUpdatedWithChanges { get; } = new Signal<NuGetProjectWithReferences[]>();

    public void EnqueueUpdate(IEnumerable<IProject> projects, string reason)
    {
      var updated = projects.Select(project => new NuGetProjectWithReferences(project, GetInstalledPackages(project).ToArray(),
        mySolutionManager.GetNuGetProject(project).IsIntegratedProject())).ToArray();
      ProjectsUpdated.Fire(updated);
      ProjectsUpdatedWithChanges.Fire(updated);
    }

    /// <summary>The references of all projects whose versions are known.</summary>
    public IEnumerable<PackageReference> GetAllInstalledPackages() => mySolution.GetAllProjects().SelectMany(GetInstalledPackages).Where(x => x.PackageIdentity.HasVersion);

    public IEnumerable<IProject> GetProjectsWithPackage(string id, string version) =>
      mySolution.GetAllProjects().Where(project => GetInstalledPackages(project).Any(x =>
        string.Equals(x.PackageIdentity.Id, id, System.StringComparison.OrdinalIgnoreCase) && x.PackageIdentity.Version?.OriginalVersion == version)).ToList();

    public IEnumerable<IProject> GetProjectsWithPackage(JetBrains.ProjectModel.Assemblies.Interfaces.NugetId id, string version) => GetProjectsWithPackage(id.ID, version);

    /// <summary>A reference for each package of the project and each of its target frameworks.</summary>
    public IEnumerable<PackageReference> GetInstalledPackages(IProject project)
    {
      if (project is not ProjectImpl impl) return new List<PackageReference>();
      var resolved = myLockFileTracker.GetLockFileInfoForProject(project)?.ResolvedVersions ?? new Dictionary<string, NuGetVersion>();
      var references = new List<PackageReference>();
      foreach (var (id, asked) in impl.PackageReferenceVersions)
      {
        var version = resolved.GetValueOrDefault(id) ?? (VersionRange.TryParse(asked ?? "", out var range) ? range.MinVersion : null);
        references.AddRange(project.TargetFrameworkIds.Select(framework => new PackageReference(new PackageIdentity(id, version), framework.NuGetFramework)));
      }
      return references;
    }
  }
}
