// Stand-in for the vendor platform's IListEvents: a list whose changes are told.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public interface IListEvents<T> : IList<T>, INotifyCollectionChanged
  {
  }
}
