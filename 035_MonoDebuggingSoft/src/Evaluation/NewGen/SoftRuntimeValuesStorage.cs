/*
 * Stores reference-type runtime values in a debuggee-side storage so they stay reachable across
 * evaluations, and removes them again by index. Adding asks the debugging helper to store the
 * value; the helper returns the slot index as a primitive value, which is kept in the base class's
 * index list and, when an id is given, in its id-to-index map. Removal rebuilds that index as a
 * primitive in the frame's domain and hands it back to the helper. Both paths do nothing when the
 * debuggee's corlib major version is below 4.
 */
using System;
using JetBrains.Diagnostics;
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation.RuntimeHandlesManager;
using Mono.Debugging.Client.Utils;
using Mono.Debugging.Evaluation.NewGen;
using Mono.Debugging.Soft.Utils;

#nullable enable
namespace Mono.Debugging.Soft.Evaluation.NewGen
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftRuntimeValuesStorage : RuntimeValuesStorage<Value>
  {
    private readonly IDebuggingHelper<Value> myDebuggingHelper;

    public SoftRuntimeValuesStorage(
      IDebuggingHelper<Value> debuggingHelper,
      ILogger logger)
      : base(logger)
    {
      myDebuggingHelper = debuggingHelper;
    }

    /// <summary>
    /// Returns true when the major version of the given assembly's domain corlib is 4 or higher;
    /// below that, values are never stored or removed.
    /// </summary>
    private static bool CanUseTargetDebuggerHelper(AssemblyMirror assemblyMirror)
    {
      return assemblyMirror.Domain.Corlib.GetName().Version.Major >= 4;
    }

    protected override bool TryAddByIdInternal(IStackFrame stackFrame, Value value, string? objectId = null)
    {
      if (!CanUseTargetDebuggerHelper(value.Type.Assembly.Domain.Corlib))
      {
        Logger.Trace()?.Log("Adding to storage is not supported");
        return false;
      }

      Logger.Trace()?.Log("Try to add value to storage");
      // Any earlier value under the same id is released first, even if the new value turns out to
      // be a value type or null and is not stored.
      bool hadObject = objectId != null;
      if (hadObject && TryRemoveById(stackFrame, objectId!))
        Logger.Trace()?.Log("Object with the same id has already been added, we have released it");

      // Value types and primitives return false, so the caller keeps a copy instead.
      if (value.Type.IsValueType || value.Type.IsPrimitive)
      {
        Logger.Trace()?.Log("Don't add the value to storage as it is a value type and we can just add a copy");
        return false;
      }

      if (value.IsNull())
      {
        Logger.Trace()?.Log("Don't have to to add null to storage");
        return false;
      }

      try
      {
        // The helper's result must be a primitive that holds the slot index; any other result is
        // turned into an exception, logged below and reported as false.
        var index = myDebuggingHelper.AddValueToStorage(stackFrame, value) as PrimitiveValue;
        if (index == null)
          throw new InvalidOperationException("Primitive index type was expected");
        var indexValue = (int) index.Value;
        StorageValueIndexes.Add(indexValue);

        // The id is mapped only when one was given; without it the index is tracked only in the
        // index list.
        if (hadObject)
          IdToStorageIndex.Add(objectId!, indexValue);
      }
      catch (Exception e)
      {
        Logger.Error(e, "Exception while adding value to storage");
        return false;
      }

      Logger.Trace()?.Log("Value was successfully added to storage");
      return true;
    }

    protected override void RemoveValue(IStackFrame stackFrame, int index)
    {
      // Only the soft debugger's own stack frame wrapper is accepted; any other frame type makes
      // this cast throw.
      var softStackFrame = (Debugging.Backend.CallStacks.StackFrame<StackFrame>) stackFrame;

      if (!CanUseTargetDebuggerHelper(softStackFrame.Frame.Domain.Corlib))
      {
        Logger.Trace()?.Log("Adding to storage is not supported");
        return;
      }

      // Wraps the int slot index in the frame's domain so the helper can pass it to the debuggee.
      var indexValue = new PrimitiveValue(index, softStackFrame.Frame.Domain);
      myDebuggingHelper.RemoveValueFromStorage(stackFrame, indexValue);
    }
  }
}
