// Stand-in for the vendor platform's Maybe: a value that may be missing.
namespace JetBrains.Core
{
  public readonly struct Maybe<T>
  {
    public static readonly Maybe<T> None = default;

    public Maybe(T value)
    {
      Value = value;
      HasValue = true;
    }

    public bool HasValue { get; }
    public T Value { get; }
    public T ValueOrDefault => HasValue ? Value : default;

    /// <summary>The value; throws the exception the function makes when there is none.</summary>
    public T OrElseThrow(System.Func<System.Exception> exception) => HasValue ? Value : throw exception();
  }
}
