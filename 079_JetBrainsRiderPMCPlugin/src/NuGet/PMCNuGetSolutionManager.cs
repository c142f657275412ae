/*
 * Answers NuGet project lookups and naming from NuGetProjectCache. A project's safe name is its
 * plain NuGet name unless the cache reports that name as ambiguous; in that case the cache's
 * unique name is used. GetRealProject and GetNuGetProject resolve projects through these names,
 * and the Async methods return already completed tasks wrapping the synchronous results.
 */
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.ProjectManagement;
using JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectSystems;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Util;
using NuGet.Frameworks;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet
{
  /// <summary>
  /// Overrides NuGet solution manager methods to use custom-defined project names, backed by <see cref="NuGetProjectCache"/>
  /// </summary>
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class PMCNuGetSolutionManager : NuGetSolutionManager, IHideImplementation<NuGetSolutionManager>
  {
    private NuGetProjectCache myNuGetProjectCache;

    public PMCNuGetSolutionManager(Lifetime lifetime, ShellLocks shellLocks, ISolution solution,
      IReadyImmutableList<INuGetProjectSystemProvider> providers, NuGetProjectCache projectCache) : base(lifetime,
      shellLocks, solution, providers)
    {
      this.myNuGetProjectCache = projectCache;
    }

    /// <summary>
    /// For example, if IsAmbiguousProjectName("Core") is true, the cache's unique name for this
    /// project is returned, falling back to Core when the cache has none. Otherwise Core is
    /// returned as is.
    /// </summary>
    public string GetNuGetProjectSafeName([NotNull] NuGetProject nuGetProject)
    {
      var safeName = NuGetProjectExtensions.GetName(nuGetProject);

      if (myNuGetProjectCache.IsAmbiguousProjectName(safeName))
      {
        return GetUniqueNameOrName(nuGetProject);
      }
      else
      {
        return safeName;
      }
    }

    /// <summary>
    /// Completes synchronously on the calling thread; no work is deferred.
    /// </summary>
    public Task<string> GetNuGetProjectSafeNameAsync([NotNull] NuGetProject nuGetProject)
    {
      return Task.FromResult(GetNuGetProjectSafeName(nuGetProject));
    }

    [ItemCanBeNull]
    public Task<NuGetProject?> GetNuGetProjectAsync(string nuGetProjectSafeName)
    {
      return Task.FromResult(GetNuGetProject(nuGetProjectSafeName));
    }

    [CanBeNull]
    public NuGetProject? GetNuGetProject(string nuGetProjectSafeName)
    {
      return myNuGetProjectCache.GetNuGetProject(nuGetProjectSafeName);
    }

    [CanBeNull]
    public IProject? GetRealProject([NotNull] NuGetProject nuGetProject)
    {
      // The lookup key is the safe name, so the cache must hold real projects under the same
      // ambiguity-aware name that GetNuGetProjectSafeName produces.
      string safeName = GetNuGetProjectSafeName(nuGetProject);

      return myNuGetProjectCache.GetRealProject(safeName);
    }

    public IEnumerable<NuGetProject> GetNuGetProjects()
    {
      return myNuGetProjectCache.GetNuGetProjects();
    }

    public Task<IEnumerable<NuGetProject>> GetNuGetProjectsAsync()
    {
      return Task.FromResult<IEnumerable<NuGetProject>>(GetNuGetProjects());
    }

    [CanBeNull]
    public ProjectNames? GetProjectNames([NotNull] NuGetProject nuGetProject)
    {
      return myNuGetProjectCache.GetProjectNames(nuGetProject);
    }

    public string GetUniqueNameOrName([NotNull] NuGetProject nuGetProject)
    {
      string? uniqueName = myNuGetProjectCache.GetUniqueProjectName(nuGetProject);
      return uniqueName ?? NuGetProjectExtensions.GetName(nuGetProject);
    }
  }

  public record ProjectNames(string FullName, string UniqueName, string CustomUniqueName, string ShortName, string ProjectId)
  {
    public static ProjectNames From([NotNull] IProject project)
    {
      // FullName is the full path of the project file, and ProjectId is the project Guid in its
      // default string form.
      return new ProjectNames(project.ProjectFileLocation.FullPath, 
        project.GetUniqueName(), project.GetCustomUniqueName(), project.Name, project.Guid.ToString());
    }
  }
}
