// Stand-in for the vendor platform's Boxed: a value type's value in a class, to be kept where only
// classes go.
namespace JetBrains.Util.dataStructures
{
  public sealed class Boxed<T>
  {
    public Boxed(T value) { Value = value; }

    public T Value { get; }
  }
}
