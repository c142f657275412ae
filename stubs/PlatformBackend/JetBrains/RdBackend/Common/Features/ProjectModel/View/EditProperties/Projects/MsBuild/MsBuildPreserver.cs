// Stand-in for the vendor platform's preserver of an edit of a project's properties: keeps the custom
// handlers of its items and turns each changed item into the properties to write (its own property of
// its id, else what its handlers say).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  public sealed class MsBuildPreserver : IMsBuildPreserver
  {
    private readonly Dictionary<string, Func<RdEditPropertyItem, IList<CustomHandlerResult>>> myHandlers = new Dictionary<string, Func<RdEditPropertyItem, IList<CustomHandlerResult>>>();
    private readonly Dictionary<string, Func<IList<RdEditPropertyItem>, CustomHandlerResult>> myListHandlers = new Dictionary<string, Func<IList<RdEditPropertyItem>, CustomHandlerResult>>();
    private readonly Dictionary<object, object> myData = new Dictionary<object, object>();

    public void RegisterCustomHandler(string itemId, Func<RdEditPropertyItem, CustomHandlerResult> handler) =>
      myHandlers[itemId] = item => handler(item) is { } result ? new[] { result } : Array.Empty<CustomHandlerResult>();

    public void RegisterCustomHandlerList(string itemId, Func<IList<RdEditPropertyItem>, CustomHandlerResult> handler) => myListHandlers[itemId] = handler;

    public T GetOrCreateDataNoLock<T>(Key<T> key, Func<T> create) where T : class => GetOrCreateDataNoLock(key, create, c => c());

    public T GetOrCreateDataNoLock<T, TArg>(Key<T> key, TArg argument, Func<TArg, T> create) where T : class
    {
      if (!myData.TryGetValue(key, out var data)) myData[key] = data = create(argument);
      return (T)data;
    }

    /// <summary>The properties that the item writes: name and value, a null value removing the property (a list
    /// handler is given all the items of the edit that share the item's id).</summary>
    public IEnumerable<(string Name, string Value)> GetChanges(RdEditPropertyItem item, IEnumerable<RdEditPropertyItem> items)
    {
      var listHandler = myListHandlers.GetValueOrDefault(item.Id);
      if (myHandlers.TryGetValue(item.Id, out var handler) || listHandler != null)
      {
        var results = listHandler == null ? handler(item) : listHandler(items.Where(i => i.Id == item.Id).ToList()) is { } one ? new[] { one } : Array.Empty<CustomHandlerResult>();
        foreach (var result in results)
        {
          yield return (result.PropertyName, result.Value);
          if (result.PropertyToRemove != null) yield return (result.PropertyToRemove, null);
        }
        yield break;
      }
      var value = EditPropertyItemReader.GetNewPropertyValue(item);
      if (value != null && !item.Id.Contains('#')) yield return (item.Id, value);
    }
  }
}
