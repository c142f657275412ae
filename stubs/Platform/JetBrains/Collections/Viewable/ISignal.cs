// Stand-in for the vendor platform's ISignal: a source that can be fired.
namespace JetBrains.Collections.Viewable
{
  public interface ISignal<T> : ISource<T>
  {
    void Fire(T value);
  }
}
