/*
 * Collects profiler data as one ungrouped run across the whole test session, starting when the
 * session starts and saving once at its end; per-test callbacks keep the base's empty defaults.
 */
using JetBrains.Profiler.Api;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.DataCollector.InProcDataCollector;

namespace JetBrains.Profiler.VsTest.InProcDataCollectors
{
    public class GrouplessInProcDataCollector : ProfilerApiInProcDataCollectorBase
    {
        protected override void OnTestSessionStart(TestSessionStartArgs testSessionStartArgs)
        {
            MeasureProfiler.StartCollectingData();
        }

        protected override void OnTestSessionEnd(TestSessionEndArgs testSessionEndArgs)
        {
            MeasureProfiler.SaveData();
        }
    }
}
