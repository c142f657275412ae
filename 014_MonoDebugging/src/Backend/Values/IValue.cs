using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values;

namespace Mono.Debugging.Backend.Values
{
  /// <summary>A value that reads the debuggee through a reference to its place.</summary>
  public interface IValue<TValue> : IValue
  {
    [NotNull] IValueReference<TValue> ValueReference { get; }
  }
}
