/*
 * Walks every object of the debuggee's heap, as read through the session's SOS host, and keeps
 * those whose type or any base type has the given name. Each kept object becomes a value reference
 * bound to the active thread's top frame. Nothing is listed unless the process offers
 * ICorDebugProcess5 and a runtime is found.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Microsoft.Diagnostics.Runtime;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.HeapView;

namespace Mono.Debugging.Win32.Values.HeapView
{
  /// <summary>
  /// The debuggee's heap as the runtime's data reads it (through the session's SOS host), its objects taken as the
  /// debugging API's values: the view works while the process is stopped on a thread whose frame the values start from.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorHeapView : IHeapView
  {
    private readonly CorDebuggerSession mySession;
    private readonly CorValueServices myValueServices;

    public CorHeapView([NotNull] CorDebuggerSession session, [NotNull] CorValueServices valueServices)
    {
      mySession = session;
      myValueServices = valueServices;
    }

    public bool IsSupported => mySession.CorProcess is ICorDebugProcess5 && mySession.SosHost.GetRuntime() != null;

    public IEnumerable<IValueReference> GetReferencesForInstancesAndDescendantsOf(string clrTypeName, int? maxCount, CancellationToken token)
    {
      var runtime = mySession.SosHost.GetRuntime();
      var frame = mySession.ActiveThread?.CallStack.TopFrame;
      // Without a runtime, that process interface or a stopped frame, the result is empty rather
      // than an error.
      if (runtime == null || mySession.CorProcess is not ICorDebugProcess5 process || frame == null)
        return Enumerable.Empty<IValueReference>();

      var references = new List<IValueReference>();
      foreach (var instance in runtime.Heap.EnumerateObjects())
      {
        token.ThrowIfCancellationRequested();
        // A null maxCount never equals the count, so there is no limit; a maxCount of 0 stops
        // before the first object.
        if (references.Count == maxCount)
          break;
        // GetObject returns an HRESULT, so a negative result means the object could not be read
        // and is skipped.
        if (!IsOrDerivesFrom(instance.Type, clrTypeName) || process.GetObject(instance.Address, out var value) < 0)
          continue;
        references.Add(new SimpleValueReference<ICorValue>(SimpleCorValue.Create(value), frame, myValueServices));
      }

      return references;
    }

    private static bool IsOrDerivesFrom([CanBeNull] ClrType type, [NotNull] string clrTypeName)
    {
      // Climbs the base-type chain and compares names exactly, so asking for a base class also
      // matches its derived instances.
      for (; type != null; type = type.BaseType)
        if (type.Name == clrTypeName)
          return true;
      return false;
    }
  }
}
