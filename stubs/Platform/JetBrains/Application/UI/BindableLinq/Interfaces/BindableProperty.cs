// Stand-in for the vendor platform's BindableProperty: a bindable value held in a field.
namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public class BindableProperty<T> : IBindable<T>
  {
    public BindableProperty(T value) { Value = value; }

    public T Value { get; set; }
  }
}
