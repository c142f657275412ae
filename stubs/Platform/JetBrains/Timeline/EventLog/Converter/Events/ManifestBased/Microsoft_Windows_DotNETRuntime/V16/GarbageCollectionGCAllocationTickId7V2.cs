// Stand-in for the profiler's event-log format (not here), the .NET runtime's events: GarbageCollectionGCAllocationTickId7V2, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntime.V16
{
  public struct GarbageCollectionGCAllocationTickId7V2
  {
    public uint AllocationAmount;
    public uint AllocationKind;
    public string TypeName;
  }
}
