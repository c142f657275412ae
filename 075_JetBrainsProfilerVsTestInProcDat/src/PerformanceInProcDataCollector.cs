/*
 * Measures only the tests themselves: collection starts at each test start and stops at each test
 * end, and the data gathered across all tests is saved when the session ends.
 */
using JetBrains.Profiler.Api;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.DataCollector.InProcDataCollector;

namespace JetBrains.Profiler.VsTest.InProcDataCollectors
{
    public class PerformanceInProcDataCollector : ProfilerApiInProcDataCollectorBase
    {
        protected override void OnTestCaseStart(TestCaseStartArgs testCaseStartArgs)
        {
            MeasureProfiler.StartCollectingData();
        }

        protected override void OnTestCaseEnd(TestCaseEndArgs testCaseEndArgs)
        {
            // Stopping after each test keeps time spent between tests out of the measured data.
            MeasureProfiler.StopCollectingData();
        }

        protected override void OnTestSessionEnd(TestSessionEndArgs testSessionEndArgs)
        {
            MeasureProfiler.SaveData();
        }
    }
}
