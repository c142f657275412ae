// Stand-in for the vendor platform's Optional: a constructor argument for a component that may
// not exist; CanBeNull is then null.
namespace JetBrains.Application.Components
{
  public sealed class Optional<T> where T : class
  {
    public Optional(T value) { CanBeNull = value; }
    public T CanBeNull { get; }
    public bool HasValue => CanBeNull != null;
  }
}
