// Stand-in for the vendor platform's model of the memory that the MSBuild worker uses.
using JetBrains.Rd;

namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class MemoryConsumptionInfo
  {
    public MemoryConsumptionInfo(long workingSet, long managedMemory, long peakWorkingSet)
    {
      WorkingSet = workingSet;
      ManagedMemory = managedMemory;
      PeakWorkingSet = peakWorkingSet;
    }

    public long WorkingSet { get; }
    public long ManagedMemory { get; }
    public long PeakWorkingSet { get; }

    public static readonly CtxReadDelegate<MemoryConsumptionInfo> Read = (ctx, reader) => new MemoryConsumptionInfo(reader.ReadLong(), reader.ReadLong(), reader.ReadLong());

    public static readonly CtxWriteDelegate<MemoryConsumptionInfo> Write = (ctx, writer, value) =>
    {
      writer.Write(value.WorkingSet);
      writer.Write(value.ManagedMemory);
      writer.Write(value.PeakWorkingSet);
    };
  }
}
