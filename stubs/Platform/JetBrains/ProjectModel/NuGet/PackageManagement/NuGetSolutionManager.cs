// Stand-in for the vendor platform's NuGetSolutionManager: the NuGet projects of the open
// solution, one for each project that a provider makes one for, kept while the project is; the
// stand-in project model loads no solution from caches.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectSystems;
using JetBrains.Util;
using NuGet.PackageManagement;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  [SolutionComponent]
  public class NuGetSolutionManager : ISolutionManager, INuGetSolutionManager
  {
    private readonly ISolution mySolution;
    private readonly IReadyImmutableList<INuGetProjectSystemProvider> myProviders;
    private readonly ConditionalWeakTable<IProject, NuGetProject> myProjects = new ConditionalWeakTable<IProject, NuGetProject>();

    public NuGetSolutionManager(Lifetime lifetime, ShellLocks shellLocks, ISolution solution, IReadyImmutableList<INuGetProjectSystemProvider> providers)
    {
      mySolution = solution;
      myProviders = providers;
    }

    /// <summary>The solution manager lives with its solution, so the solution is open.</summary>
    public bool IsSolutionOpen => true;

    /// <summary>The stand-in's projects are loaded with the solution, so there is nothing to wait for.</summary>
    public void EnsureSolutionIsLoaded() { }

    /// <summary>The stand-in project model loads no solution from caches.</summary>
    public bool IsSolutionBeingLoadedFromCache => false;

    public IEnumerable<IProject> GetAllValidNuGetProjects() => mySolution.GetAllProjects().Where(IsValidNuGetProject);

    /// <summary>Whether NuGet manages the packages of the project: a project of an MSBuild project file.</summary>
    public static bool IsValidNuGetProject(IProject project) =>
      project?.ProjectFileLocation is { IsEmpty: false } file && file.ExistsFile;

    public bool IsNuGetProject(IProject project) => GetNuGetProject(project) != null;

    /// <summary>Whether the project references its packages as PackageReference items.</summary>
    public bool IsNuGetIntegratedProject(IProject project) => GetNuGetProject(project).IsIntegratedProject();

    public NuGetProject GetNuGetProject(IProject project)
    {
      lock (myProjects)
      {
        if (myProjects.TryGetValue(project, out var found)) return found;
        var created = myProviders.Select(p => p.TryCreateNuGetProject(project)).FirstOrDefault(p => p != null);
        if (created != null) myProjects.Add(project, created);
        return created;
      }
    }

    public IEnumerable<NuGetProject> GetNuGetProjects() => mySolution.GetAllProjects().Select(GetNuGetProject).Where(p => p != null).ToList();

    public Task<IEnumerable<NuGetProject>> GetNuGetProjectsAsync() => Task.FromResult(GetNuGetProjects());
  }
}
