/*
 * Collects profiler data in named groups. Session start and each test end switch collection to the
 * auxiliary group, and each test start switches to a group named by that test case's id. Session
 * end saves everything collected.
 */
using JetBrains.Profiler.Api;
using Microsoft.VisualStudio.TestPlatform.ObjectModel.DataCollector.InProcDataCollector;

namespace JetBrains.Profiler.VsTest.InProcDataCollectors
{
    public class CoverageInProcDataCollector : ProfilerApiInProcDataCollectorBase
    {
        private const string DefaultGroupName = "Auxiliary";

        protected override void OnTestSessionStart(TestSessionStartArgs testSessionStartArgs)
        {
            MeasureProfiler.StartCollectingData(DefaultGroupName);
        }

        protected override void OnTestCaseStart(TestCaseStartArgs testCaseStartArgs)
        {
            MeasureProfiler.StartCollectingData(testCaseStartArgs.TestCase.Id.ToString());
        }

        protected override void OnTestCaseEnd(TestCaseEndArgs testCaseEndArgs)
        {
            // Switching back rather than stopping means work between tests still gets recorded,
            // under the auxiliary group.
            MeasureProfiler.StartCollectingData(DefaultGroupName);
        }

        protected override void OnTestSessionEnd(TestSessionEndArgs testSessionEndArgs)
        {
            MeasureProfiler.SaveData();
        }
    }
}
