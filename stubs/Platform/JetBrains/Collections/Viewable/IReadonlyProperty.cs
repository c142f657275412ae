// Stand-in for the vendor platform's IReadonlyProperty: a value with a change source. Advising
// it calls the handler with the current value (when there is one) and with each change.
namespace JetBrains.Collections.Viewable
{
  public interface IReadonlyProperty<out T> : ISource<T>, IPropertyValueQuery
  {
    T Value { get; }
    bool HasValue { get; }
    bool IPropertyValueQuery.HasValue() => HasValue;
    ISource<T> Change { get; }
  }
}
