// Stand-in for the profiler's timeline data layer (not here): the types of the sections of the
// collector's streaming file, each written by one event provider.
namespace JetBrains.DotTrace.DalInterface.Timeline
{
  public enum TimelineSectionTypes
  {
    /// <summary>The collector's own events about the session.</summary>
    ProfilerSessionData = 1,
    /// <summary>The .NET runtime's rundown.</summary>
    SdrClr = 2,
    /// <summary>The .NET runtime's events.</summary>
    CustomAllocateSectionTypeDotNetRuntime = 3,
    KernelCallStacks = 4,
    KernelPerfInfoV1 = 5,
    KernelThreadV16 = 6
  }
}
