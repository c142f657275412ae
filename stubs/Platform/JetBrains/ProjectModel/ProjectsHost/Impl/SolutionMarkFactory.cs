// Stand-in for the vendor platform's SolutionMarkFactory: the mark of a solution file (.sln read into
// its structure; another file, such as a .slnx, or a folder, as the project files it lists or holds).
using System.IO;
using System.Linq;
using JetBrains.Application;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Impl
{
  [ShellComponent]
  public class SolutionMarkFactory
  {
    public ISolutionMark Create(VirtualFileSystemPath path)
    {
      if (File.Exists(path.FullPath) && Path.GetExtension(path.FullPath).Equals(".sln", System.StringComparison.OrdinalIgnoreCase))
        return new SolutionMark(path, SolutionDefinition.Load(path.FullPath));
      var folder = File.Exists(path.FullPath) ? path.Parent : path;
      return new VirtualSolutionMark(folder, SolutionFileReader.ReadProjectFiles(folder.FullPath)
        .Select(p => VirtualFileSystemPath.Parse(p.Path, path.InteractionContext)));
    }
  }
}
