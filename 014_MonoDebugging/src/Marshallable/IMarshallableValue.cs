using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Marshallable
{
  /// <summary>A value that becomes a value of the debuggee only when it is marshalled into a frame.</summary>
  public interface IMarshallableValue<out TValue>
  {
    TValue Marshal([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options);
  }

  /// <summary>A call of a method of the debuggee, made when it is called in a frame.</summary>
  public interface ICallable<TValue>
  {
    TValue Call([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options);

    /// <summary>The same call of the method made generic with the arguments.</summary>
    [NotNull] ICallable<TValue> MakeGeneric([NotNull] params IMetadataTypeLite[] genericArguments);
  }
}
