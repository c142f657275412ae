/*
 * Defines the test tree filters that show tests by their last result status in a session: one
 * shared base and four fixed variants for success, failure, ignored and aborted. The base extends
 * UnitTestSessionStatusFilter and also works as an element criterion. It asks the result manager
 * for the element's result in the filter's session and tests that status against the filter's own
 * status. The subclasses only supply the hint text, the status value and the icon, and pass the
 * lifetime, session, result manager and additional filter through unchanged.
 */
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Persistence.LevelDb.Query;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.UI.Icons;
using FeatureStrings = JetBrains.MelbeTra.Feature.Services.CSharp.Resources.Strings;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
    /// <summary>
    /// The constructor is protected, so instances come only from the sealed variants below, each of
    /// which fixes one status.
    /// </summary>
    public class RiderUnitTestSessionStatusFilter : UnitTestSessionStatusFilter, IUnitTestElementCriterion, ICriterion<IUnitTestElement>
    {
        protected RiderUnitTestSessionStatusFilter(
            [NotNull] string name,
            UnitTestStatus status,
            [NotNull] IconId icon,
            Lifetime lifetime,
            [NotNull] IUnitTestSession session,
            [NotNull] IUnitTestResultManager resultManager,
            [NotNull] IUnitTestTreeFilter additionalFilter) : base(name, status, icon, lifetime, session, resultManager, additionalFilter)
        {
        }

        /// <summary>
        /// Explicit implementation, so it is reached only through
        /// ICriterion&lt;IUnitTestElement&gt;. It looks up the element's status in Session and asks
        /// whether this filter's Status has it.
        /// </summary>
        bool ICriterion<IUnitTestElement>.Matches(IUnitTestElement element)
        {
            var result = ResultManager.GetResult(element, Session).Status;
            return Status.Has(result);
        }

        /// <summary>
        /// Runs the check the other way round from Matches. The result's status is first reduced
        /// with ToHighestStatus, and the test is whether that value has the filter's Status rather
        /// than the reverse.
        /// </summary>
        public override bool ResultMatches(UnitTestResult result)
        {
            return result.Status.ToHighestStatus().Has(Status);
        }
    }
    /// <summary>
    /// Keeps tests whose status is Success, shown with the success icon and hint.
    /// </summary>
    public sealed class RiderSuccessTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderSuccessTestsFilter(
            Lifetime lifetime,
            [NotNull] IUnitTestSession session,
            [NotNull] IUnitTestResultManager unitTestResultManager,
            [NotNull] IUnitTestTreeFilter additionalFilter) : base(FeatureStrings.Successful_Tests_Hint, UnitTestStatus.Success, UnitTestingThemedIcons.StatusSuccess.Id,
            lifetime, session, unitTestResultManager, additionalFilter)
        {
        }
    }

    /// <summary>
    /// Same pattern for Failed.
    /// </summary>
    public sealed class RiderFailedTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderFailedTestsFilter(Lifetime lifetime,
            [NotNull] IUnitTestSession session,
            [NotNull] IUnitTestResultManager unitTestResultManager,
            [NotNull] IUnitTestTreeFilter additionalFilter) : base(FeatureStrings.Failed_Tests_Hint, UnitTestStatus.Failed, UnitTestingThemedIcons.StatusFailed.Id,
            lifetime, session, unitTestResultManager, additionalFilter)
        {
        }
    }

    /// <summary>
    /// Same pattern for Ignored.
    /// </summary>
    public sealed class RiderIgnoredTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderIgnoredTestsFilter(Lifetime lifetime,
            [NotNull] IUnitTestSession session,
            [NotNull] IUnitTestResultManager unitTestResultManager,
            [NotNull] IUnitTestTreeFilter additionalFilter) : base(FeatureStrings.Ignored_Tests_Hint, UnitTestStatus.Ignored, UnitTestingThemedIcons.StatusIgnored.Id,
            lifetime, session, unitTestResultManager, additionalFilter)
        {
        }
    }

    /// <summary>
    /// Same pattern for Aborted.
    /// </summary>
    public sealed class RiderAbortedTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderAbortedTestsFilter(Lifetime lifetime,
            [NotNull] IUnitTestSession session,
            [NotNull] IUnitTestResultManager unitTestResultManager,
            [NotNull] IUnitTestTreeFilter additionalFilter) : base(FeatureStrings.Aborted_Tests_Hint, UnitTestStatus.Aborted, UnitTestingThemedIcons.StatusAborted.Id,
            lifetime, session, unitTestResultManager, additionalFilter)
        {
        }
    }
}
