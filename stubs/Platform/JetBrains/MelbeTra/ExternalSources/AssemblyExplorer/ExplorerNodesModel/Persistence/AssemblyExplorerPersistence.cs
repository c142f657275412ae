// Stand-in for the vendor platform's AssemblyExplorerPersistence: writes the assembly explorer's list
// of assemblies to a file and reads it back (one path a line).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Persistence
{
  [SolutionComponent]
  public class AssemblyExplorerPersistence
  {
    public void Save(FileSystemPath file, IEnumerable<FileSystemPath> assemblies) =>
      File.WriteAllLines(file.FullPath, assemblies.Select(path => path.FullPath));

    public IReadOnlyList<FileSystemPath> Load(FileSystemPath file) =>
      File.ReadAllLines(file.FullPath).Where(line => line.Trim().Length > 0).Select(line => FileSystemPath.Parse(line.Trim())).ToList();
  }
}
