// Stand-in for the vendor platform's BuildToolProjectFilesReader: the project files of a solution
// that the build tool's options look at: those below the solution's folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets
{
  public class BuildToolProjectFilesReader
  {
    public virtual IReadOnlyCollection<VirtualFileSystemPath> GetProjectPaths(ISolution solution)
    {
      var folder = solution.SolutionDirectory;
      if (folder == null || !Directory.Exists(folder.FullPath)) return new List<VirtualFileSystemPath>();
      return Directory.EnumerateFiles(folder.FullPath, "*.*proj", SearchOption.AllDirectories)
        .Select(path => VirtualFileSystemPath.Parse(path, folder.InteractionContext)).ToList();
    }
  }
}
