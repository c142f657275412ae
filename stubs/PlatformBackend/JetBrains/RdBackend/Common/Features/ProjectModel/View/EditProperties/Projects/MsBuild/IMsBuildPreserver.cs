// Stand-in for the vendor platform's IMsBuildPreserver: how the edited items of a project's properties
// are written into its project file: an item's own property by default, or what its custom handler
// says; it also keeps data of the tabs' builders for the edit.
using System;
using System.Collections.Generic;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  public interface IMsBuildPreserver
  {
    void RegisterCustomHandler(string itemId, Func<RdEditPropertyItem, CustomHandlerResult> handler);
    /// <summary>The handler of all the items that share the id: it is given them as one list.</summary>
    void RegisterCustomHandlerList(string itemId, Func<IList<RdEditPropertyItem>, CustomHandlerResult> handler);
    T GetOrCreateDataNoLock<T>(Key<T> key, Func<T> create) where T : class;
    T GetOrCreateDataNoLock<T, TArg>(Key<T> key, TArg argument, Func<TArg, T> create) where T : class;
  }
}
