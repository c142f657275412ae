// Stand-in for the vendor platform's IProperty: a data-flow property whose Change tells each
// subscriber the current value when it subscribes, then every change.
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public interface IProperty<T>
  {
    T Value { get; set; }
    bool HasValue { get; }
    ISource<PropertyChangedEventArgs<T>> Change { get; }
    T GetValue() => Value;
    void SetValue(T value) => Value = value;
  }
}
