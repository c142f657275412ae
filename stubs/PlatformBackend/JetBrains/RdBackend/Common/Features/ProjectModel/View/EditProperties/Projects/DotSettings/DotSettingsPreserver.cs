// Stand-in for the vendor platform's preserver of the settings items of an edit of a project's
// properties: applies a changed item through its handler.
using System;
using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.DotSettings
{
  public sealed class DotSettingsPreserver : IDotSettingsPreserver
  {
    private readonly Dictionary<string, Action<RdEditPropertyItem>> myHandlers = new Dictionary<string, Action<RdEditPropertyItem>>();

    public void RegisterHandler(string itemId, Action<RdEditPropertyItem> handler) => myHandlers[itemId] = handler;

    /// <summary>Applies the item if a handler of its id is registered; whether one was.</summary>
    public bool TryApply(RdEditPropertyItem item)
    {
      if (!myHandlers.TryGetValue(item.Id, out var handler)) return false;
      handler(item);
      return true;
    }
  }
}
