// Stand-in for the vendor platform's CollectFilesVisitor: collects the files of the solution's
// projects, but those that the daemon leaves out.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.RunInspection
{
  public class CollectFilesVisitor : ProjectVisitor
  {
    private readonly DaemonExcludedFilesManager myExcludedFilesManager;

    public CollectFilesVisitor(DaemonExcludedFilesManager excludedFilesManager, bool includeGenerated) { myExcludedFilesManager = excludedFilesManager; }

    public List<IProjectFile> Files { get; } = new List<IProjectFile>();

    public override void VisitProjectFile(IProjectFile projectFile)
    {
      if (!myExcludedFilesManager.IsExcluded(projectFile)) Files.Add(projectFile);
    }
  }
}
