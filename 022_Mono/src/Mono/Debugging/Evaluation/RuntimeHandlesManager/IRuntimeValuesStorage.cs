/*
 * Stores values per stack frame, optionally under a string id, and removes them either by id or
 * for a whole frame.
 */
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Evaluation.RuntimeHandlesManager
{
  public interface IRuntimeValuesStorage<in TValue>
  {
    bool TryAdd(IStackFrame stackFrame, TValue value);
    bool TryAddById(IStackFrame stackFrame, TValue value, string id);
    bool TryRemoveById(IStackFrame stackFrame, string id);
    void RemoveAll(IStackFrame stackFrame);
    bool IsEmpty();
  }
}
