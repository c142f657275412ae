// Stand-in for the vendor platform's ProjectContext: the target framework that the IDE shows each
// project's files for.
using System.Collections.Generic;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  [SolutionComponent]
  public class ProjectContext
  {
    private readonly Dictionary<IProject, TargetFrameworkId> myCurrent = new Dictionary<IProject, TargetFrameworkId>();

    /// <summary>Makes the framework the current one of the project; false when it is already.</summary>
    public bool TrySetCurrentTargetFrameworkId(IProject project, TargetFrameworkId targetFrameworkId)
    {
      lock (myCurrent)
      {
        if (myCurrent.TryGetValue(project, out var current) && Equals(current, targetFrameworkId)) return false;
        myCurrent[project] = targetFrameworkId;
        return true;
      }
    }
  }
}
