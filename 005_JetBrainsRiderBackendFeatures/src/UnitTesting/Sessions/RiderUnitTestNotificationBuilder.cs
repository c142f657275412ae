/*
 * Turns the results of a finished unit test launch into a notification title, message and overall
 * status. Test elements are grouped by the result status the result manager reports. The groups
 * are then counted and their statuses OR-combined. The shape of the groups selects zero-test,
 * single-test, same-status or mixed-status wording. The combined status, reduced to its highest
 * value, also sets the notification's status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Sessions
{
  public class RiderUnitTestNotificationBuilder
  {
    private const int MaxSeparateTestsToDisplay = 2;

    [NotNull] private readonly IUnitTestResultManager myResultManager;

    public RiderUnitTestNotificationBuilder([NotNull] IUnitTestResultManager resultManager)
    {
      myResultManager = resultManager;
    }

    /// <summary>
    /// With more than MaxSeparateTestsToDisplay elements, only the first name is kept and " ..." is
    /// appended. Three tests A, B and C give "A ...", while two give "A, B".
    /// </summary>
    private string BuildNamesAndMoreList(List<IUnitTestElement> elements)
    {
      if (elements.Count > MaxSeparateTestsToDisplay)
      {
        return string.Join(", ", elements.Select(x => x.GetPresentation()).Take(1)) + " ...";
      }

      return string.Join(", ", elements.Select(x => x.GetPresentation()));
    }

    private static string GetStatusPresentation(UnitTestStatus testStatus)
    {
      if (testStatus == UnitTestStatus.Failed)
      {
        return Strings.Failed_Text;
      }

      if (testStatus == UnitTestStatus.Success)
      {
        return Strings.Passed_Text;
      }

      // Statuses other than failed and passed use the lowercased enum name instead of a localized
      // string.
      return testStatus.ToString().ToLower();
    }

    private static (string title, string message) GetTitleAndMessageForZeroTests(string testSessionName)
    {
      var title = Resources.Strings.UnitTestSession_NoTestsRunInSession_Title.Format(
        testSessionName);

      var message = string.Empty;

      return (title, message);
    }

    private static (string title, string message) GetTitleAndMessageForSingleTest(string unitTestName,
      UnitTestStatus status)
    {
      var statusPresentation = GetStatusPresentation(status);

      // The title is the test name, a space and the status text; the message stays empty.
      var title = unitTestName + " " + statusPresentation;

      var message = string.Empty;

      return (title, message);
    }

    private (string title, string message) GetTitleAndMessageForSameStatusTests(int totalCount,
      UnitTestStatus status, List<IUnitTestElement> elements)
    {
      var statusPresentation = GetStatusPresentation(status);

      var title = Resources.Strings.UnitTestSession_AllTestsHaveSameStatus_Title.Format(totalCount,
        statusPresentation);

      var message = BuildNamesAndMoreList(elements);

      return (title, message);
    }

    private (string title, string message) GetTitleAndMessageForMixedStatusTests(
      IDictionary<UnitTestStatus, List<IUnitTestElement>> groups,
      UnitTestStatus mergedStatus, int totalCount)
    {
      // Success is masked out of the combined flags so that the message names the highest
      // non-passing status. The dictionary lookup below requires that status to be a group key, or
      // it throws KeyNotFoundException.
      var sortedStatuses = (mergedStatus & ~UnitTestStatus.Success).ToHighestStatus();

      // Each group adds "count status", ordered by descending enum value. Groups of 3 passed and 1
      // failed give two entries joined with a comma.
      var statusBreakdownMessages = groups
        .OrderByDescending(x => x.Key)
        .Select(x => string.Format("{0} {1}", x.Value.Count, GetStatusPresentation(x.Key)));

      var statusBreakdown = StringUtil.Join(statusBreakdownMessages, ", ");

      var title = Resources.Strings.UnitTestSession_TestsHaveMixedStatuses_Title.Format(statusBreakdown,
        totalCount);

      var message = GetStatusPresentation(sortedStatuses) + ": " +
                    BuildNamesAndMoreList(groups[sortedStatuses].ToList());

      return (title, message);
    }

    public RiderUnitTestResultNotificationInfo BuildLaunchResultNotification(IUnitTestLaunch launch)
    {
      // Only elements of kind Test are counted, and each is grouped by its result status in this
      // launch's session.
      var groups = launch.Elements.Where(x => x.IsOfKind(UnitTestElementKind.Test)).GroupBy(x =>
      {
        var result = myResultManager.GetResult(x, launch.Session);
        var status = result.Status;

        return status.GetResultStatus();
      }).ToDictionary(x => x.Key, x => x.ToList());

      // Seeded with zero and None, the fold yields the test total and the union of status flags.
      // For example, 3 passed plus 1 failed gives 4 and Success|Failed.
      var (totalCount, mergedStatus) = groups.Aggregate((0, UnitTestStatus.None),
        (current, @group) => (current.Item1 + @group.Value.Count, current.Item2 | @group.Key));

      var (title, message) = GetTitleAndMessage(groups, totalCount);

      return new RiderUnitTestResultNotificationInfo(title, message, GetTestResultStatus(mergedStatus.ToHighestStatus()));

      (string title, string message) GetTitleAndMessage(Dictionary<UnitTestStatus, List<IUnitTestElement>> groups,
        int totalCount)
      {
        // The local function captures launch for the session name. One group holding one test gets
        // the single-test wording, one group of several gets the same-status wording, and anything
        // else gets the mixed breakdown.
        if (totalCount == 0)
          return GetTitleAndMessageForZeroTests(launch.Session.Name.Value);

        if (groups.Count == 1)
        {
          var group = groups.Single();
          return totalCount == 1
            ? GetTitleAndMessageForSingleTest(group.Value.Single().GetPresentation(), group.Key)
            : GetTitleAndMessageForSameStatusTests(totalCount, group.Key, group.Value.ToList());
        }

        return GetTitleAndMessageForMixedStatusTests(groups, mergedStatus, totalCount);
      }
    }

    /// <summary>
    /// Maps the highest status to the protocol enum: Success stays Success, Failed becomes Error,
    /// and every other status becomes Other.
    /// </summary>
    internal static RdUnitTestResultStatus GetTestResultStatus(UnitTestStatus highestStatus)
    {
      if (highestStatus == UnitTestStatus.Success)
        return RdUnitTestResultStatus.Success;
      if (highestStatus == UnitTestStatus.Failed)
        return RdUnitTestResultStatus.Error;

      return RdUnitTestResultStatus.Other;
    }
  }
}
