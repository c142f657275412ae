/*
 * Base for storages that hold debugger values under integer slot indexes, optionally named by
 * string ids. StorageValueIndexes lists the live slots, and IdToStorageIndex maps ids to slots in
 * both directions. A subclass adds values through TryAddByIdInternal and frees them in
 * RemoveValue. Every removal path goes through TryRemove, which keeps both collections in step.
 */
using System;
using System.Collections.Generic;
using Mono.Debugging.Client.CallStacks;
using JetBrains.Util;
using JetBrains.Util.dataStructures;

namespace Mono.Debugging.Evaluation.RuntimeHandlesManager
{
  public abstract class RuntimeValuesStorage<TValue> : IRuntimeValuesStorage<TValue> where TValue : class
  {
    protected readonly List<int> StorageValueIndexes;
    protected readonly BidirectionalMapOnDictionary<string, int> IdToStorageIndex;
    protected readonly ILogger Logger;

    protected RuntimeValuesStorage(ILogger logger)
    {
      Logger = logger;
      IdToStorageIndex = new BidirectionalMapOnDictionary<string, int>();
      StorageValueIndexes = new List<int>();
    }

    public bool TryAdd(IStackFrame stackFrame, TValue value)
    {
      return TryAddByIdInternal(stackFrame, value);
    }

    public bool TryAddById(IStackFrame stackFrame, TValue value, string id)
    {
      return TryAddByIdInternal(stackFrame, value, id);
    }

    protected abstract bool TryAddByIdInternal(IStackFrame stackFrame, TValue value, string id = null);

    public bool TryRemoveById(IStackFrame stackFrame, string id)
    {
      // An unknown id returns false without calling RemoveValue.
      return IdToStorageIndex.TryGetRightByLeft(id, out int valueStorageIndex) && TryRemove(stackFrame, valueStorageIndex);
    }

    public void RemoveAll(IStackFrame stackFrame)
    {
      // Iterates over a copy because TryRemove removes entries from StorageValueIndexes during the
      // loop.
      foreach (var valueIndex in StorageValueIndexes.ToArray())
      {
        TryRemove(stackFrame, valueIndex);
      }
    }

    public bool IsEmpty()
    {
      return StorageValueIndexes.IsEmpty();
    }

    private bool TryRemove(IStackFrame stackFrame, int valueIndex)
    {
      // Indexes not currently stored are rejected before RemoveValue is tried.
      if (!StorageValueIndexes.Contains(valueIndex)) return false;
      try
      {
        RemoveValue(stackFrame, valueIndex);
      }
      catch (Exception e)
      {
        Logger.Error(e, "Couldn't free value from storage");
        // The caller sees false, yet the finally block still drops the index and its id.
        return false;
      }
      finally
      {
        // Forget about it even in case of exception
        StorageValueIndexes.Remove(valueIndex);
        IdToStorageIndex.RemoveRight(valueIndex);
      }
      return true;
    }

    protected abstract void RemoveValue(IStackFrame stackFrame, int index);
  }
}
