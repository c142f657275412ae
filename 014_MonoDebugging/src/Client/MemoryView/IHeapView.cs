using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Client.Values;

namespace Mono.Debugging.Client.MemoryView
{
  /// <summary>The objects on the debuggee's managed heap, by type; a runtime that cannot walk its heap says so.</summary>
  public interface IHeapView
  {
    bool IsSupported { get; }

    /// <summary>Each type on the heap with the count and size of its instances.</summary>
    [NotNull] IEnumerable<ManagedHeapTypeInfo> GetHeapTypeInformation(CancellationToken token);

    /// <summary>A page of the instances of the type.</summary>
    [NotNull] IEnumerable<IValue> GetInstances([NotNull] string clrTypeName, int startIndex, int count, CancellationToken token);
  }

  /// <summary>A type on the managed heap: how many instances it has there and their total size.</summary>
  public sealed record ManagedHeapTypeInfo([NotNull] string ClrTypeName, long Count, long TotalSize);
}
