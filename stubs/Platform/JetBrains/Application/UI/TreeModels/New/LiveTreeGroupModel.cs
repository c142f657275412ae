// Stand-in for the vendor platform's LiveTreeGroupModel: a tree model whose nodes show items (several nodes can show one).
using System.Collections.Generic;

namespace JetBrains.Application.UI.TreeModels.New
{
  public abstract class LiveTreeGroupModel<T>
  {
    public abstract IReadOnlyCollection<T> Items { get; }
    public abstract IEnumerable<ITreeModelNode> GetNodes(T item);
  }
}
