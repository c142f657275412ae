using System;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32
{
  /// <summary>A value of the debuggee that is read when it is first asked for, then kept.</summary>
  public sealed class CorValue : ICorValue
  {
    private readonly Lazy<ICorDebugValue> myValue;

    private CorValue([NotNull] Func<ICorDebugValue> factory) => myValue = new Lazy<ICorDebugValue>(factory);

    public ICorDebugValue Value => myValue.Value;

    [NotNull]
    public static ICorValue Create([NotNull] Func<ICorDebugValue> factory) => new CorValue(factory);
  }
}
