// Stand-in for the vendor platform's SolutionMarkFactory: the mark of a solution file (or of a
// folder that stands for its solution).
using JetBrains.Application;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Impl
{
  [ShellComponent]
  public class SolutionMarkFactory
  {
    public ISolutionMark Create(VirtualFileSystemPath location) => new SolutionMark(location);

    private sealed class SolutionMark : ISolutionMark
    {
      public SolutionMark(VirtualFileSystemPath location) { Location = location; }

      public string Name => Location.NameWithoutExtension;
      public VirtualFileSystemPath Location { get; }
      public override string ToString() => Location.FullPath;
    }
  }
}
