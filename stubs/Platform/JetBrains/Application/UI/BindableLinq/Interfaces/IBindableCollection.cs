// Stand-in for the vendor platform's IBindableCollection: a collection whose changes can be followed.
using System.Collections.Generic;

namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public interface IBindableCollection<T> : IEnumerable<T>
  {
    int Count { get; }
  }
}
