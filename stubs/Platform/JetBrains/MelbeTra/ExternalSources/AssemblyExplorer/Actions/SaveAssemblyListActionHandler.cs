// Stand-in for the vendor platform's action that saves the assembly explorer's list of assemblies to a file.
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Persistence;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Actions
{
  public static class SaveAssemblyListActionHandler
  {
    public static void Execute(ISolution solution, IAssemblyExplorerManager manager, FileSystemPath path)
    {
      if (path == null) return;
      solution.GetComponent<AssemblyExplorerPersistence>().Save(path, manager.GetItemsPaths());
    }
  }
}
