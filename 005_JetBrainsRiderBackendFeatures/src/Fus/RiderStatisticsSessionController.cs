/*
 * Ends the usage-statistics activity session when the protocol model raises CloseRequest, then
 * sends CloseResponse.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UsageStatistics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.UsageStatistics;
using JetBrains.Util;
using JetBrains.RdBackend.Common.Features.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Fus
{
    [SolutionComponent]
    public class RiderStatisticsSessionController : IHideImplementation<StatisticsSessionController>
    {
        /// <summary>
        /// Source of the session that each close request stops.
        /// </summary>
        private readonly ActivityTracking myActivityTracking;
        private readonly ILogger myLogger;

        public RiderStatisticsSessionController(Lifetime lifetime, [NotNull] ISolution solution, [NotNull] ActivityTracking activityTracking, [NotNull] ILogger logger)
        {
            myActivityTracking = activityTracking;
            myLogger = logger;

            var fusModel = solution.GetProtocolSolution().GetFusModel();
            // With the synchronous scheduler, the handler runs directly where the signal fires
            // instead of being queued, so the session is stopped before the response is sent.
            fusModel.CloseRequest.Scheduler = SynchronousScheduler.Instance;
            // The subscription is tied to the component's lifetime and ends with it.
            fusModel.CloseRequest.Advise(lifetime, () =>
            {
                myLogger.Trace("Before close signal received");
                try
                {
                    myActivityTracking.StopSession();
                }
                catch (Exception e)
                {
                    // A failure while stopping the session is only logged and does not stop the
                    // close request from being answered.
                    myLogger.Error(e);
                }
                finally
                {
                    // Sent from finally, so a close request gets its response whether or not
                    // StopSession threw.
                    fusModel.CloseResponse();
                }
            });
        }
    }
}
