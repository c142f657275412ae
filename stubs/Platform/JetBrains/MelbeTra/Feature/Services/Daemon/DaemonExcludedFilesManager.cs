// Stand-in for the vendor platform's DaemonExcludedFilesManager: the files that the daemon does not analyse (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [SolutionComponent]
  public class DaemonExcludedFilesManager
  {
    public static DaemonExcludedFilesManager GetInstance(JetBrains.ProjectModel.ISolution solution) => solution.GetComponent<DaemonExcludedFilesManager>();

    /// <summary>Whether the user left the file out of the analysis (this host has no such setting, so none is).</summary>
    public bool IsExcluded(JetBrains.ProjectModel.IProjectFile projectFile) => false;
  }
}
