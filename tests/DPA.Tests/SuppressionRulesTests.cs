/*
 * Checks the suppression helpers for SuppressMessage attributes. A check id suppresses an issue
 * type when it names that type or a category above it. MessageId text is parsed into parameters: a
 * command entry and a count limit SQL suppression, and a duration limit suppresses durations up to
 * and including it.
 */
using System;
using System.Linq;
using DPA.Core.Presentation.Impl.Highlightings;
using Xunit;
using static DPA.Core.Processing.Impl.CodebaseFilterService.SuppressionUtils;

namespace DPA.Tests
{
  /// <summary>The rules of a SuppressMessage attribute's check id and MessageId.</summary>
  public class SuppressionRulesTests
  {
    [Fact]
    public void ACategoryCheckIdSuppressesTheTypesBelowItOnly()
    {
      Assert.True(IsSuppressedByIssueType(SuppressIssueType.AllocationLoh, "DPA0001: Memory allocation issues"));
      Assert.True(IsSuppressedByIssueType(SuppressIssueType.AllocationClosure, "DPA0004"));
      // A sibling's check id suppresses nothing else, even when it carries a description.
      Assert.False(IsSuppressedByIssueType(SuppressIssueType.AllocationLoh, "DPA0004: Closure object allocation"));
      Assert.False(IsSuppressedByIssueType(SuppressIssueType.SqlCommandCount, "DPA0001"));
      // An unknown check id suppresses nothing.
      Assert.False(IsSuppressedByIssueType(SuppressIssueType.SqlCommandCount, "DPA9999"));
      // The check id of a node is what IsSuppressedByIssueType reads back.
      var node = InspectionsSuppressTree.SuppressIssueTypeToNode[SuppressIssueType.SqlRecordCount];
      Assert.True(IsSuppressedByIssueType(SuppressIssueType.SqlRecordCount, node.GetCheckId()));
    }

    [Fact]
    public void ASqlCountIsSuppressedByItsCommandAndUpToItsCount()
    {
      // Of the three semicolon-separated entries, the malformed third one is not kept, so two
      // parameters remain.
      var parameters = ParseParameters($"{GetMessageId(10)}; Suppress_AttributeMessageId_Command: SELECT; broken: a: b").ToList();
      Assert.Equal(2, parameters.Count);

      // The count limit is inclusive: 10 is suppressed and 11 is not.
      Assert.True(IsSqlCommandCountIssueSuppressedByMessageIdFilter(10, "SELECT * FROM T", parameters));
      Assert.False(IsSqlCommandCountIssueSuppressedByMessageIdFilter(11, "SELECT * FROM T", parameters));
      // The SELECT command entry keeps an UPDATE from being suppressed, even at a count of 1.
      Assert.False(IsSqlCommandCountIssueSuppressedByMessageIdFilter(1, "UPDATE T", parameters));
      // Without a command entry any command is suppressed up to the count; without a count, always.
      Assert.True(IsSqlCommandCountIssueSuppressedByMessageIdFilter(5, "UPDATE T", ParseParameters(GetMessageId(10))));
      // A null MessageId gives no limits, so a record count of 1000 is still suppressed.
      Assert.True(IsSqlRecordCountIssueSuppressedByMessageIdFilter(1000, "UPDATE T", ParseParameters(null)));
    }

    [Fact]
    public void ADurationLimitIsInclusiveAndAnUnreadableOneSuppressesAll()
    {
      // The unit is the localized one that the limit is read with.
      var limit = $"Suppress_AttributeMessageId_Duration: {1235}{DPA.Core.Resources.Strings.MillisecondsShort}";
      // 1235 ms equals the limit and is suppressed; 1236 ms exceeds it.
      Assert.True(IsAspDurationIssueSuppressedByMessageIdFilter(TimeSpan.FromMilliseconds(1235), ParseParameters(limit)));
      Assert.False(IsAspDurationIssueSuppressedByMessageIdFilter(TimeSpan.FromMilliseconds(1236), ParseParameters(limit)));
      // "soon" cannot be read as a duration, so even five hours is suppressed.
      Assert.True(IsAspDurationIssueSuppressedByMessageIdFilter(TimeSpan.FromHours(5), ParseParameters("Suppress_AttributeMessageId_Duration: soon")));
    }
  }
}
