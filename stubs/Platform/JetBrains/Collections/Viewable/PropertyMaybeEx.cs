// Stand-in for the vendor platform's Maybe of a property: its value, if it has one.
using JetBrains.Core;

namespace JetBrains.Collections.Viewable
{
  public static class PropertyMaybeEx
  {
    extension<T>(IReadonlyProperty<T> property)
    {
      public Maybe<T> Maybe => property.HasValue ? new Maybe<T>(property.Value) : Maybe<T>.None;
    }
  }
}
