using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>A runtime's own breakpoint object as a key: two of them are equal when they wrap equal objects.</summary>
  public sealed class DebuggerBreakEvent<T> : IDebuggerBreakEvent, IEquatable<DebuggerBreakEvent<T>>
  {
    private readonly IEqualityComparer<T> myComparer;

    public DebuggerBreakEvent([NotNull] T value, [CanBeNull] IEqualityComparer<T> comparer)
    {
      Value = value;
      myComparer = comparer ?? EqualityComparer<T>.Default;
    }

    [NotNull] public T Value { get; }

    public bool Equals(DebuggerBreakEvent<T> other) => other != null && myComparer.Equals(Value, other.Value);

    public override bool Equals(object obj) => obj is DebuggerBreakEvent<T> other && Equals(other);

    public override int GetHashCode() => myComparer.GetHashCode(Value);
  }
}
