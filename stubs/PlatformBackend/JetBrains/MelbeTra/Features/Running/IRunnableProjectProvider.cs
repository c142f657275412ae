// Stand-in for the vendor platform's IRunnableProjectProvider of the running features: a solution
// component that tells whether a project can be run, and how.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Features.Running
{
  public interface IRunnableProjectProvider
  {
    /// <summary>The runnable project of this provider's kind for the project, or null.</summary>
    RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon);

    /// <summary>Kinds of runnable projects that the IDE's list of runnable projects does not show.</summary>
    IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; }
  }
}
