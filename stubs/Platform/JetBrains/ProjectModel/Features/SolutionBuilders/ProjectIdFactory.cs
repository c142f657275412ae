// Stand-in for the vendor platform's ProjectIdFactory: the ids by which the build host names the
// solution's projects.
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public class ProjectIdFactory
  {
    private readonly ILogger myLogger;
    private readonly Dictionary<IProject, RdProjectId> myIds = new Dictionary<IProject, RdProjectId>();

    public ProjectIdFactory(ILogger logger) { myLogger = logger; }

    /// <summary>The project's id, made when first asked.</summary>
    public RdProjectId GetOrCreateId(IProject project)
    {
      lock (myIds)
      {
        if (myIds.TryGetValue(project, out var id)) return id;
        id = new RdProjectId(myIds.Count + 1);
        myIds[project] = id;
        myLogger.Verbose($"Project {project} has id {id}");
        OnNewProjectAdded(id, project);
        return id;
      }
    }

    public virtual void Reset()
    {
      lock (myIds) myIds.Clear();
    }

    protected virtual void OnNewProjectAdded(RdProjectId projId, IProject project) { }
  }
}
