/*
 * Wraps a debugger value unchanged and rejects null on creation; two wrappers are equal when their
 * wrapped values are equal by object.Equals, and the hash comes from the wrapped value so the two
 * agree.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32
{
  /// <summary>A value of the debuggee that is held as it is.</summary>
  public sealed class SimpleCorValue : ICorValue
  {
    private SimpleCorValue([NotNull] ICorDebugValue value) => Value = value;

    public ICorDebugValue Value { get; }

    [NotNull]
    public static ICorValue Create([NotNull] ICorDebugValue value) => new SimpleCorValue(value ?? throw new ArgumentNullException(nameof(value)));

    public override bool Equals(object obj) => obj is SimpleCorValue other && Equals(Value, other.Value);

    public override int GetHashCode() => Value.GetHashCode();
  }
}
