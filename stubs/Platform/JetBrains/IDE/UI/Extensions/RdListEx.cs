// Stand-in for the vendor platform's binding of a list to a protocol list: the protocol list holds
// the view of each item of the list, in its order, while the lifetime lasts; an item keeps its view.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.IDE.UI.Extensions
{
  public static class RdListEx
  {
    public static void BindToRdList<T, TRd>(this ListEvents<T> source, Lifetime lifetime, IViewableList<TRd> target, Func<T, TRd> toView)
    {
      var views = new Dictionary<T, TRd>();
      void Sync()
      {
        var items = source.ToList();
        var wanted = items.Select(item => views.TryGetValue(item, out var view) ? view : views[item] = toView(item)).ToList();
        foreach (var gone in views.Keys.Except(items).ToList()) views.Remove(gone);
        for (var i = 0; i < wanted.Count; i++)
        {
          if (i == target.Count) target.Add(wanted[i]);
          else if (!Equals(target[i], wanted[i])) target[i] = wanted[i];
        }
        while (target.Count > wanted.Count) target.RemoveAt(target.Count - 1);
      }
      Sync();
      source.AddRemove.Advise(lifetime, _ => Sync());
    }
  }
}
