// Stand-in for the vendor platform's BindableCollection: a list of items whose changes are told.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JetBrains.Application.UI.BindableLinq.Interfaces;

namespace JetBrains.Application.UI.BindableLinq.Collections
{
  public class BindableCollection<T> : ObservableCollection<T>, IBindableCollection<T>
  {
    public BindableCollection(IEnumerable<T> items) : base(items) { }

    /// <summary>Its items are held, not computed: there is nothing to evaluate.</summary>
    public void Evaluate() { }
  }
}
