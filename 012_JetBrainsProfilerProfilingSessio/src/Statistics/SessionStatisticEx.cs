/*
 * Extension methods that turn profiling type, host type, meter kind and measure type values into
 * short fixed string codes, each marked as not localizable.
 */
using System;
using System.ComponentModel;
using JetBrains.Profiler.ProfilingSessions.Sessions;
using JetBrains.Profiler.Windows.Info;

namespace JetBrains.Profiler.ProfilingSessions.Statistics
{
  public static class SessionStatisticEx
  {
    [Localizable(false)]
    public static string GetName(this ProfilingType profilingType)
    {
      switch (profilingType)
      {
        case ProfilingType.Performance:
          return "dtp";
        case ProfilingType.Timeline:
          return "dtt";
        // ProfilingType and HostType throw on any unlisted value, so a new enum member fails here
        // until it is given a code.
        default:
          throw new ArgumentOutOfRangeException(nameof(profilingType));
      }
    }

    [Localizable(false)]
    public static string GetName(this HostType hostType)
    {
      switch (hostType)
      {
        case HostType.Local: return "local";
        case HostType.Remote: return "remote";
        default:
          throw new ArgumentOutOfRangeException(nameof(hostType));
      }
    }

    [Localizable(false)]
    public static string GetName(this MeterKind profilingType)
    {
      switch (profilingType)
      {
        case MeterKind.None: return "none";
        case MeterKind.Sampling: return "pc";
        case MeterKind.Tracing: return "tt";
        case MeterKind.Precision: return "rdtsc";
        case MeterKind.Instrumenting: return "tct";
        // MeterKind and MeasureType instead fall back to the enum member's own name, so an
        // unlisted value still yields a string; for example, a new member Foo would return "Foo".
        default: return profilingType.ToString();
      }
    }

    [Localizable(false)]
    public static string GetName(this MeasureType profilingType)
    {
      switch (profilingType)
      {
        case MeasureType.Time: return "s";
        case MeasureType.Ticks: return "t";
        case MeasureType.Cycles: return "l";
        default: return profilingType.ToString();
      }
    }
  }
}
