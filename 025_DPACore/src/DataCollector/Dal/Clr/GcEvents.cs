namespace DPA.Core.DataCollector.Dal.Clr
{
  /// <summary>A garbage collection began in a runtime instance of the process: its number, generation, reason and type.</summary>
  public readonly record struct GcStart(int Count, int Depth, int Reason, int Type, ushort ClrInstanceId);

  /// <summary>A garbage collection ended in a runtime instance of the process.</summary>
  public readonly record struct GcStop(int Count, ushort ClrInstanceId);

  /// <summary>The sizes of a runtime instance's heaps after a garbage collection, in bytes.</summary>
  public readonly record struct GcHeapStat(ushort ClrInstanceId, ulong Gen0Size, ulong Gen1Size, ulong Gen2Size, ulong LohSize, ulong PohSize);
}
