using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values
{
  /// <summary>A value that reads the debuggee through a reference to its place.</summary>
  public interface IValue<TValue> : IValue
  {
    [NotNull] IValueReference<TValue> ValueReference { get; }

    /// <summary>What the value shows when it is expanded, as the session's renderers give it.</summary>
    [NotNull] IEnumerable<IValueEntity> GetChildren([NotNull] IPresentationOptions options, CancellationToken token = default);
  }
}
