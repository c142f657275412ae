// Stand-in for the vendor platform's IProvider: a component that provides items of a kind (such as
// settings layers) as a collection that can change.
namespace JetBrains.DataFlow
{
  public interface IProvider<T>
  {
    ICollectionEvents<T> Items { get; }
  }
}
