// Stand-in for the vendor platform's PathMappingManagerImpl: the path mappings of a solution's
// projects, one for each project while the solution is open, and the editor of a project's mapping
// that the product puts in place.
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.Paths;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Impl.Paths
{
  public abstract class PathMappingManagerImpl
  {
    private readonly Dictionary<IProject, ProjectPathMapping> myMappings = new Dictionary<IProject, ProjectPathMapping>();

    protected PathMappingManagerImpl(Lifetime lifetime, ISolution solution, ISettingsStore settingsStore, IViewableProjectsCollection projects) { }

    public IProjectPathMapping GetPathMapping(IProject project) => GetPathMappingImpl(project);

    protected IProjectPathMapping GetPathMappingImpl(IProject project)
    {
      lock (myMappings)
      {
        if (!myMappings.TryGetValue(project, out var mapping)) myMappings[project] = mapping = new ProjectPathMapping();
        return mapping;
      }
    }

    /// <summary>Opens the editor of the project's mapping, at the path given.</summary>
    public void RunPathMappingEditor(IProject project, VirtualFileSystemPath preselectedPath) => RunPathMappingEditorImpl(project, preselectedPath);

    protected abstract void RunPathMappingEditorImpl(IProject project, VirtualFileSystemPath preselectedPath);
  }
}
