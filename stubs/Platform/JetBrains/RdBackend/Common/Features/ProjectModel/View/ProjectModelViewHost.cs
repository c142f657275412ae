// Stand-in for the vendor platform's ProjectModelViewHost: the ids under which the IDE's frontend
// knows the elements of the project model; an element gets its id when first asked for one.
using System;
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View
{
  [SolutionComponent]
  public class ProjectModelViewHost
  {
    private readonly Dictionary<object, int> myIds = new Dictionary<object, int>();
    private readonly Dictionary<int, object> myItems = new Dictionary<int, object>();

    public int GetIdByItem(object item)
    {
      lock (myIds)
      {
        if (myIds.TryGetValue(item, out var id)) return id;
        id = myIds.Count + 1;
        myIds[item] = id;
        myItems[id] = item;
        return id;
      }
    }

    public T GetItemById<T>(int id) where T : class
    {
      lock (myIds) return myItems.TryGetValue(id, out var item) ? item as T : null;
    }

    public T GetItemOrThrow<T>(int id) where T : class =>
      GetItemById<T>(id) ?? throw new InvalidOperationException($"No {typeof(T).Name} has the id {id}");
  }
}
