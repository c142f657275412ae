// Stand-in for the vendor platform's action that opens a saved list of assemblies in the assembly
// explorer: the list replaces what the explorer shows.
using JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.ExplorerNodesModel.Persistence;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer.Actions
{
  public static class OpenAssemblyListActionHandler
  {
    public static void Execute(ISolution solution, IAssemblyExplorerManager manager, FileSystemPath path)
    {
      if (path == null || !path.ExistsFile) return;
      var assemblies = solution.GetComponent<AssemblyExplorerPersistence>().Load(path);
      manager.ClearModel();
      manager.AddItemsByPath(assemblies);
    }
  }
}
