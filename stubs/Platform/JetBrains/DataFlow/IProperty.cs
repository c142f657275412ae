// Stand-in for the vendor platform's IProperty: the older name of a viewable property.
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public interface IProperty<T> : IViewableProperty<T>
  {
  }
}
