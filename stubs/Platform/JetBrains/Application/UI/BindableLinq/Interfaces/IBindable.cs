// Stand-in for the vendor platform's IBindable: a value that a dialog's view binds to.
namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public interface IBindable<T>
  {
    T Value { get; set; }
  }
}
