// Stand-in for the vendor platform's IViewableProperty: a settable property.
namespace JetBrains.Collections.Viewable
{
  public interface IViewableProperty<T> : IReadonlyProperty<T>
  {
    new T Value { get; set; }
  }
}
