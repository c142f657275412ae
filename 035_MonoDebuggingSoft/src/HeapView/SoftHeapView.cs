/*
 * Heap view for the soft debugger that reports no support. IsSupported is false, and both queries
 * throw NotSupportedException, so callers should check IsSupported before asking for type
 * statistics or instances.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.MemoryView;
using Mono.Debugging.Client.Values;

#nullable enable
namespace Mono.Debugging.Soft.HeapView
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftHeapView : IHeapView
  {
    public bool IsSupported => false;

    public IEnumerable<ManagedHeapTypeInfo> GetHeapTypeInformation(CancellationToken token)
    {
      throw new NotSupportedException("Soft debugger doesn't support heap inspection");
    }

    public IEnumerable<IValue> GetInstances(string clrTypeName, int startIndex, int count, CancellationToken token)
    {
      throw new NotSupportedException("Soft debugger doesn't support heap inspection");
    }
  }
}
