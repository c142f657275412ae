using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Soft.CallStacks;

namespace Mono.Debugging.Soft.Utils
{
  /// <summary>The virtual machine's values as the values' roles need them.</summary>
  public static class ValueUtil
  {
    /// <summary>The value as the mirror it must be; a value error with the message when it is another.</summary>
    [NotNull]
    public static T AsStrong<T>(this Value value, [NotNull] string message) where T : Value =>
      value as T ?? throw ValueErrors.ValueError(message);

    /// <summary>
    /// A primitive or struct value boxed in the frame's app domain, as a place of a reference type
    /// holds it; any other value (the null reference too) as it is.
    /// </summary>
    public static Value BoxIfNeeded(this Value value, [NotNull] IStackFrame frame, [NotNull] SoftDebuggerSession session) =>
      value is PrimitiveValue { Value: not null } or StructMirror ? frame.GetSoftFrame().Domain.CreateBoxedValue(value) : value;
  }
}
