namespace DPA.Core.DataCollector.Dal.Sampling
{
  /// <summary>A sample of a thread's call stack, the samples of a session in time order: the thread, and the node of the call tree it ran.</summary>
  public readonly record struct SortedSample(uint ThreadId, int CallTreeIndex);
}
