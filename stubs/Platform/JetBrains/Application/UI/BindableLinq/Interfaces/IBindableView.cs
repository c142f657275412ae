// Stand-in for the vendor platform's IBindableView: an ordered view of a bindable collection.
using System.Collections.Generic;

namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public interface IBindableView<T> : IEnumerable<T>
  {
    int Count { get; }
    bool Contains(T item);
    int IndexOf(T item);
    T this[int index] { get; }
  }
}
