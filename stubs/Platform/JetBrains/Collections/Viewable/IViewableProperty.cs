// Stand-in for the vendor platform's IViewableProperty: a settable property.
namespace JetBrains.Collections.Viewable
{
  public interface IViewableProperty<T> : IReadonlyProperty<T>
  {
    new T Value { get; set; }

    /// <summary>The property's value, or none while it has none.</summary>
    void Set(T value) => Value = value;

    JetBrains.Core.Maybe<T> Maybe => HasValue ? new JetBrains.Core.Maybe<T>(Value) : JetBrains.Core.Maybe<T>.None;

    /// <summary>Sets the value; false when it was that value already.</summary>
    bool SetValue(T value)
    {
      if (HasValue && Equals(Value, value)) return false;
      Value = value;
      return true;
    }

    /// <summary>The property's value, or none while it has none.</summary>
  }
}
