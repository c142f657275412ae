// Stand-in for the profiler's event-log format (not here), the .NET runtime's rundown events: the ids of its events. Names that carry a number stand for the event of that id
// (two versions of the converter name some ids differently).
namespace JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.Microsoft_Windows_DotNETRuntimeRundown.V16
{
  public enum EventId : byte
  {
    None = 0,
    StackWalk = 0,
    CLR_Rundown_Method_MethodDCStartILToNativeMap_1 = 1,
    MethodIdDCStartILToNativeMapId1 = 1,
    CLR_Rundown_Method_MethodDCStartILToNativeMap_2_V1 = 2,
    MethodIdDCStartILToNativeMapId2V1 = 2,
    CLR_Rundown_Method_MethodDCStartVerbose_3 = 3,
    MethodIdDCStart = 3,
    CLR_Rundown_GCRundown_4 = 4,
    InitRundown = 4,
    CLR_Rundown_Exception_Catch_5 = 5,
    CompleteRundown = 5,
  }
}
