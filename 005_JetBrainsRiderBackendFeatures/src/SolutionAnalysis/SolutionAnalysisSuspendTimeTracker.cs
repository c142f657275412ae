/*
 * Adds up the milliseconds during which solution analysis is suspended, meaning disabled or
 * paused. Both change handlers feed the same state machine. A stopwatch restarts on entering
 * suspension, and its elapsed time is added on leaving it. Repeated reports of the same state are
 * ignored. A suspension still in progress is not counted in SuspendTimeMs until it ends.
 */
using System.Diagnostics;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionAnalysis
{
    public class SolutionAnalysisSuspendTimeTracker
    {
        private bool myIsSuspended;
        private long mySuspendedTime;
        private Stopwatch myStopwatch = new Stopwatch();

        public long SuspendTimeMs
        {
            get
            {
                return mySuspendedTime;
            }
        }

        public void ProcessPausedChanged(SolutionAnalysisState newState)
        {
            ProcessState(newState);
        }

        public void ProcessEnabledChanged(SolutionAnalysisState newState)
        {
            ProcessState(newState);
        }

        private void ProcessState(SolutionAnalysisState newState)
        {
            // Analysis counts as running only when it is both enabled and not paused; every other
            // combination counts as suspended.
            if (newState.Enabled && !newState.Paused)
            {
                if (!myIsSuspended)
                    return;

                myIsSuspended = false;
                myStopwatch.Stop();
                // The cast truncates fractional milliseconds, so 12.9 ms adds 12 to the total.
                mySuspendedTime += (long) myStopwatch.Elapsed.TotalMilliseconds;
                return;
            }

            if (myIsSuspended)
                return;

            myIsSuspended = true;
            myStopwatch.Restart();
        }
    }
}
