// Stand-in for the vendor platform's IBindableCollection: a collection whose changes can be followed, seen
// in its order (a view of itself).
namespace JetBrains.Application.UI.BindableLinq.Interfaces
{
  public interface IBindableCollection<T> : IBindableView<T>
  {
  }
}
