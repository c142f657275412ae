using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.Services
{
  /// <summary>Creates values in the debuggee.</summary>
  public interface IValueFactory<TValue>
  {
    /// <summary>A value of a primitive CLR type (bool, char, the numbers).</summary>
    [NotNull] TValue CreatePrimitive([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] object value);

    [NotNull] TValue CreateString([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] string s);

    [NotNull] TValue CreateSzArray([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] IMetadataTypeLite elementType, int length);

    /// <summary>A null of no particular type.</summary>
    [NotNull] TValue CreateNullReference([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options);

    [NotNull] TValue CreateNullReference([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] IMetadataTypeLite type);

    /// <summary>A new object, made by the constructor that takes the arguments, or without one for a struct given none.</summary>
    [NotNull] TValue CreateObjectWithConstructorIfNeeded([NotNull] IStackFrame stackFrame, [NotNull] IEvaluationOptions options, [NotNull] IMetadataTypeLite type, [NotNull] TValue[] args);

    [NotNull] TValue CreateByteArray([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] byte[] values);

    [NotNull] TValue CreateDecimal([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, decimal d);
  }
}
