using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;

namespace Mono.Debugging.Client.HeapView
{
  /// <summary>The objects on the debuggee's managed heap, as values of the runtime; a runtime that cannot walk its heap says so.</summary>
  public interface IHeapView
  {
    bool IsSupported { get; }

    /// <summary>The objects of the type (by its full name) and of the types derived from it, at most the given count (null for all).</summary>
    [NotNull]
    IEnumerable<IValueReference> GetReferencesForInstancesAndDescendantsOf([NotNull] string clrTypeName, int? maxCount, CancellationToken token);
  }
}
