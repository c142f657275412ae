/*
 * A solution component that fires a continuous-testing trigger signal when a solution build
 * starts. It watches the builder's running request and ignores null requests and targets that are
 * not building. It also ignores builds that either registry reports as its own. If the suspender
 * reports suspension when a build passes these filters, the build is logged verbosely and nothing
 * fires.
 */
using JetBrains.DataFlow;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.Triggers.Build
{
    [SolutionComponent]
    internal class ContinuousTestingBuildTrigger : IContinuousTestingTrigger
    {
        private readonly ILogger myLogger;
        private readonly IContinuousTestingTriggerSuspender mySuspender;

        public ContinuousTestingBuildTrigger(Lifetime lifetime, ILogger logger,
            IContinuousTestingTriggerSuspender suspender, ISolutionBuilder solutionBuilder,
            IContinuousTestingOwnBuildsRegistry continuousTestingOwnBuildsRegistry,
            IUnitTestSolutionBuilder unitTestSolutionBuilder)
        {
            myLogger = logger;
            mySuspender = suspender;
            // The signal is bound to the component lifetime, and its firings are logged through
            // the same logger.
            Fired = new Signal<ContinuousTestingTriggerEventArgs>(lifetime, "ContinuousTestingBuildTrigger.Fired");
            Fired.LogFirings(lifetime, myLogger);
            solutionBuilder.RunningRequest.Change.Advise_NoAcknowledgement(lifetime, args =>
            {
                if (args.New == null) return;
                
                if (!args.New.BuildSessionTarget.IsBuilding()) return;
                // Skipping builds that either registry owns keeps a build started for testing from
                // firing the trigger again.
                if (continuousTestingOwnBuildsRegistry.IsOwnBuild(args.New) ||
                    unitTestSolutionBuilder.IsOwnBuild(args.New)) return;

                OnBuildStarted();
            });
        }

        public ISignal<ContinuousTestingTriggerEventArgs> Fired { get; }

        private void OnBuildStarted()
        {
            // Suspension is checked at each build start, so a build detected while suspended is
            // dropped rather than queued.
            if (mySuspender.IsSuspended())
            {
                myLogger.Verbose("Build event detected, but trigger is suspended now");
                return;
            }
            // The event is fired with the argument false.
            Fired.Fire(new ContinuousTestingTriggerEventArgs(false));
        }
    }
}
