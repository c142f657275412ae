// Stand-in for the vendor platform's IBindableView: an ordered view of a bindable collection, which
// tells of its changes (once evaluated).
using System.Collections.Generic;
using System.Collections.Specialized;

namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public interface IBindableView<T> : IEnumerable<T>, INotifyCollectionChanged
  {
    /// <summary>Computes the view's items now (a view is computed when first asked).</summary>
    void Evaluate();
    int Count { get; }
    bool Contains(T item);
    int IndexOf(T item);
    T this[int index] { get; }
  }
}
