// Stand-in for the vendor platform's BrokenUnitTestElementHighlighting: the gutter mark of a unit-test
// element that cannot run, with the issue that stops it and its project.
using JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration.Daemon.Highlighting
{
  public class BrokenUnitTestElementHighlighting
  {
    public BrokenUnitTestElementHighlighting(IProject project, UnitTestElementIssue issue)
    {
      Project = project;
      Issue = issue;
    }

    public IProject Project { get; }
    public UnitTestElementIssue Issue { get; }
  }
}
