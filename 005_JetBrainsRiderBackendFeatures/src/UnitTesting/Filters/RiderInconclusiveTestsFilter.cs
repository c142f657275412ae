/*
 * Defines five status filters for the unit test session tree, each a thin subclass of a shared
 * status filter base. Every constructor passes the base a hint string, a status value and an icon
 * id. It then forwards the lifetime, session, result manager and additional filter unchanged. The
 * broken filter alone combines several status flags, so it overlaps with the inconclusive filter.
 */
using JetBrains.Annotations;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.TestRunner.Abstractions;
using JetBrains.MelbeTra.TestRunner.Abstractions.Extensions;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.Rider.Model.UnitTesting;
using Strings = JetBrains.MelbeTra.Feature.Services.CSharp.Resources.Strings;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Filters
{
    /// <summary>
    /// Matches tests whose status is Inconclusive and shows the inconclusive status icon. These
    /// tests also match the broken filter.
    /// </summary>
    public sealed class RiderInconclusiveTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderInconclusiveTestsFilter(Lifetime lifetime,
            [NotNull]IUnitTestSession session,
            [NotNull]IUnitTestResultManager unitTestResultManager,
            [NotNull]IUnitTestTreeFilter additionalFilter)
            : base(Strings.Inconclusive_Tests_Hint,
                UnitTestStatus.Inconclusive,
                UnitTestingThemedIcons.StatusInconclusive.Id,
                lifetime,
                session,
                unitTestResultManager,
                additionalFilter)
        {
        }
    }

    /// <summary>
    /// Matches tests with Unknown status and shows the unknown status icon.
    /// </summary>
    public sealed class RiderUnknownTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderUnknownTestsFilter(Lifetime lifetime,
            [NotNull]IUnitTestSession session,
            [NotNull]IUnitTestResultManager unitTestResultManager,
            [NotNull]IUnitTestTreeFilter additionalFilter)
            : base(Strings.Unknown_Tests_Hint,
                UnitTestStatus.Unknown,
                UnitTestingThemedIcons.StatusUnknown.Id,
                lifetime,
                session,
                unitTestResultManager,
                additionalFilter)
        {
        }
    }

    /// <summary>
    /// Matches tests with Pending status. Unlike the other filters, its icon comes from TestPending
    /// rather than a Status icon.
    /// </summary>
    public sealed class RiderPendingTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderPendingTestsFilter(Lifetime lifetime, [NotNull]IUnitTestSession session, [NotNull]IUnitTestResultManager unitTestResultManager,
            [NotNull]IUnitTestTreeFilter additionalFilter)
            : base(Strings.Pending_Tests_Hint,
                UnitTestStatus.Pending,
                UnitTestingThemedIcons.TestPending.Id,
                lifetime,
                session,
                unitTestResultManager,
                additionalFilter)
        {
        }
    }

    /// <summary>
    /// Matches tests with Running status and uses the running-test icon.
    /// </summary>
    public sealed class RiderRunningTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderRunningTestsFilter(Lifetime lifetime,
            [NotNull]IUnitTestSession session,
            [NotNull]IUnitTestResultManager unitTestResultManager,
            [NotNull]IUnitTestTreeFilter additionalFilter)
            : base(Strings.Running_Tests_Hint,
                UnitTestStatus.Running,
                UnitTestingThemedIcons.RunningTest.Id,
                lifetime,
                session,
                unitTestResultManager,
                additionalFilter)
        {
        }
    }

    /// <summary>
    /// This is the only filter that is not sealed, so it can be subclassed.
    /// </summary>
    public class RiderBrokenTestsFilter : RiderUnitTestSessionStatusFilter
    {
        public RiderBrokenTestsFilter(Lifetime lifetime,
            [NotNull]IUnitTestSession session,
            [NotNull]IUnitTestResultManager unitTestResultManager,
            [NotNull] IUnitTestTreeFilter additionalFilter)
            : base(Strings.Broken_Tests_Hint,
                UnitTestStatus.Failed | UnitTestStatus.Aborted | UnitTestStatus.Inconclusive,
                UnitTestingThemedIcons.StatusFailedPassive.Id,
                lifetime,
                session,
                unitTestResultManager,
                additionalFilter)
        {
        }
    }
}
