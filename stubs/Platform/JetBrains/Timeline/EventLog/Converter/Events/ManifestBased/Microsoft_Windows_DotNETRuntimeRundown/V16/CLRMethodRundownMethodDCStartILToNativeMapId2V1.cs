// Stand-in for the profiler's event-log format (not here), the .NET runtime's rundown events: CLRMethodRundownMethodDCStartILToNativeMapId2V1, as the parser decodes it.
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntimeRundown.V16
{
  public struct CLRMethodRundownMethodDCStartILToNativeMapId2V1
  {
    public ulong MethodID;
    public ulong ReJITID;
    public byte MethodExtent;
    public ushort CountOfMapEntries;
    public uint[] ILOffsets;
    public uint[] NativeOffsets;
    public ushort ClrInstanceID;
    public ulong ILVersionID;
  }
}
