/*
 * Supplies a per-solution IFusHost whose activities only keep the name they were started with.
 * Starting an activity just creates that object, and both finish methods return without doing
 * anything, so nothing is timed or reported.
 */
using System;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Fus;

namespace JetBrains.RiderFlow.BackendHost.Statistic
{
    [SolutionInstanceComponent]
    public class RiderFlowFusHost : IFusHost
    {
        public ISolutionActivity StartSolutionActivity(string name)
        {
            return new RiderFlowSolutionActivity(name);
        }

        private class RiderFlowSolutionActivity : ISolutionActivity
        {
            public string Name { get; }

            public RiderFlowSolutionActivity(string name)
            {
                Name = name;
            }

            public void Finish()
            {
            }
            

            public void FinishWhen(TimeSpan minimumDuration)
            {
            }
        }
    }
}
