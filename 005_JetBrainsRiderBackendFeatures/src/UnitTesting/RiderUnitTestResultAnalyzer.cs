/*
 * Adds explanatory conclusions to test results that ended inconclusive or aborted. For MSTest
 * elements run by either vanilla MSTest strategy, it reports an error when the MSTest agent's
 * installation folder is invalid. Any exception from that check is logged and swallowed. The
 * method then finds the protocol-side session with the same id and adds the last runner error as a
 * warning and the last launch and runner log paths as info.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.UnitTesting.MSTest;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Features.ResultAnalysis;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
    [SolutionComponent]
    public class RiderUnitTestResultAnalyzer : IUnitTestResultAnalyzer
    {
        [NotNull] private readonly ILogger myLogger;
        [NotNull] private readonly RiderMsTestAgentInfoProvider myMsTestAgentInfoProvider;
        [NotNull] private readonly RdUnitTestHost myRdHost;

        public RiderUnitTestResultAnalyzer([NotNull] ILogger logger,
                                           [NotNull] RiderMsTestAgentInfoProvider msTestAgentInfoProvider,
                                           [NotNull] SolutionModel solutionModel)
        {
            myLogger = logger;
            myMsTestAgentInfoProvider = msTestAgentInfoProvider;
            // The host is resolved once, from the solution current at construction, and
            // per-session data is looked up in it by id on each call.
            myRdHost = solutionModel.GetCurrentSolution().GetRdUnitTestHost();
        }

        public IEnumerable<UnitTestResultConclusion> GetConclusions(IUnitTestElement element, UnitTestResult result, IUnitTestSession session)
        {
            // A result carrying neither flag gets the shared empty list and skips all lookups
            // below.
            if (!result.Status.Has(UnitTestStatus.Inconclusive) && !result.Status.Has(UnitTestStatus.Aborted))
                return EmptyList<UnitTestResultConclusion>.Instance;

            var conclusions = new List<UnitTestResultConclusion>();
            try
            {
                // Both conditions must hold: the element's provider id is exactly "MSTest" and its
                // run strategy is one of the two vanilla types.
                if (element.NaturalId.ProviderId == "MSTest" && IsMsTestStrategy(element.GetRunStrategy()))
                {
                    if (!myMsTestAgentInfoProvider.IsValidInstallationFolder())
                        conclusions.Add(UnitTestResultConclusion.CreateError(myMsTestAgentInfoProvider.InvalidInstallationFolderMessage));
                }
            }
            catch (Exception e)
            {
                // Swallowing the exception lets the session log conclusions below still be added.
                myLogger.LogExceptionSilently(e);
            }

            // When no session is registered under this id, the result is null and only the
            // installation error, if any, is returned.
            var rdSession = myRdHost.Sessions.GetValueSafe(session.Id);
            if (rdSession != null)
            {
                var lastLaunchLogError = rdSession.LastLaunchLogError.Maybe.ValueOrDefault;
                // An unset property yields null, and IsNotEmpty skips both null and empty strings,
                // so no conclusion with a blank value is added.
                if (StringUtil.IsNotEmpty(lastLaunchLogError))
                    conclusions.Add(UnitTestResultConclusion.CreateWarning("Last runner error: " + lastLaunchLogError));

                var lastLaunchLogPath = rdSession.LastLaunchLogPath.Maybe.ValueOrDefault;
                if (StringUtil.IsNotEmpty(lastLaunchLogPath))
                    conclusions.Add(UnitTestResultConclusion.CreateInfo("Last launch log file: " + lastLaunchLogPath));

                var lastRunnerLogPath = rdSession.LastRunnerLogPath.Maybe.ValueOrDefault;
                if (StringUtil.IsNotEmpty(lastRunnerLogPath))
                    conclusions.Add(UnitTestResultConclusion.CreateInfo("Last runner log file: " + lastRunnerLogPath));
            }

            return conclusions;
        }

        /// <summary>
        /// The `is` checks match the V1 and V2 strategy types and their subclasses; any other
        /// strategy gets no installation-folder check.
        /// </summary>
        private static bool IsMsTestStrategy(IUnitTestRunStrategy strategy)
        {
            return strategy is JetBrains.MelbeTra.UnitTesting.MSTest.Provider.Vanilla.V1.MsTestRunStrategy
                   || strategy is JetBrains.MelbeTra.UnitTesting.MSTest.Provider.Vanilla.V2.MsTestRunStrategy;
        }
    }
}
