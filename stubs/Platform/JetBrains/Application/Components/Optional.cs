// Stand-in for the vendor platform's Optional: a constructor argument for a component that may
// not exist; CanBeNull is then null.
using JetBrains.Application.Components.ComponentProcessing;

namespace JetBrains.Application.Components
{
  public sealed class Optional<T> : IOptional<T> where T : class
  {
    public Optional(T value) { CanBeNull = value; }
    public T CanBeNull { get; }
    public bool HasValue => CanBeNull != null;
    public bool IsNotNull => HasValue;
    public bool IsNull => !HasValue;
    public static readonly Optional<T> Null = new Optional<T>(null);
    /// <summary>The value, which must be there.</summary>
    public T NotNull => CanBeNull ?? throw new System.InvalidOperationException($"No {typeof(T).Name} is given.");
  }
}
