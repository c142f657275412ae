// Stand-in for the vendor platform's IBindableView: an ordered view of a bindable collection.
namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public interface IBindableView<T> : IBindableCollection<T>
  {
    bool Contains(T item);
    int IndexOf(T item);
  }
}
