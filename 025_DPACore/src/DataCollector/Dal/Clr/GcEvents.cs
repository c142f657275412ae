namespace DPA.Core.DataCollector.Dal.Clr
{
  /// <summary>A garbage collection began in a runtime instance of the process.</summary>
  public readonly record struct GcStart(ushort ClrInstanceId);

  /// <summary>A garbage collection ended in a runtime instance of the process.</summary>
  public readonly record struct GcStop(ushort ClrInstanceId);

  /// <summary>The sizes of a runtime instance's heaps after a garbage collection, in bytes.</summary>
  public readonly record struct GcHeapStat(ulong Gen0Size, ulong Gen1Size, ulong Gen2Size, ulong LohSize, ulong PohSize, ushort ClrInstanceId);
}
