// Stand-in for the vendor platform's IPrimaryTodoManager: the TODO items of the solution's files, the patterns that find them, and the files whose items changed.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util.DataStructures;

namespace JetBrains.MelbeTra.Feature.Services.TodoItems
{
  public interface IPrimaryTodoManager
  {
    TodoRegexMatcher[] Matchers { get; }
    IEnumerable<ChunkHashMap<IPsiSourceFile, List<ITodoItem>>> AllItems { get; }
    IEnumerable<ITodoItem> GetItemsForFile(IPsiSourceFile sourceFile);
    ISignal<ICollection<IPsiSourceFile>> FilesWereUpdated { get; }
  }
}
