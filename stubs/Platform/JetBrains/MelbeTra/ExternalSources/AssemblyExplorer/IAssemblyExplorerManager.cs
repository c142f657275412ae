// Stand-in for the vendor platform's IAssemblyExplorerManager: the solution's assembly explorer: what
// it shows and how it is opened.
using System.Collections.Generic;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Util;

namespace JetBrains.MelbeTra.ExternalSources.AssemblyExplorer
{
  public interface IAssemblyExplorerManager
  {
    bool IsActive { get; }
    IAssemblyExplorer Opened { get; }
    void Open();
    void AddItemsByPath(IEnumerable<FileSystemPath> paths);
    IReadOnlyList<FileSystemPath> GetItemsPaths();
    void ClearModel();
    void NavigateToTreeModelNode(TreeModelNode node, bool transferFocus);
  }
}
