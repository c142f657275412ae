using System.Collections.Generic;

namespace JetBrains.Rider.Model
{
  /// <summary>What the IDE shows in the details of a monitoring issue.</summary>
  public sealed class OpenDetailsArgs
  {
    public OpenDetailsArgs(string tabTitle, string issueName, string issueDescription, string issueKind, string customInfo,
      List<IssueInfoHiglighting> highlightings, string tabId, string menuItemData, string query, string stackFrames,
      IssueStatisticsArgs issueStatisticsArgs)
    {
      TabTitle = tabTitle;
      IssueName = issueName;
      IssueDescription = issueDescription;
      IssueKind = issueKind;
      CustomInfo = customInfo;
      Highlightings = highlightings;
      TabId = tabId;
      MenuItemData = menuItemData;
      Query = query;
      StackFrames = stackFrames;
      IssueStatisticsArgs = issueStatisticsArgs;
    }

    public string TabTitle { get; }
    public string IssueName { get; }
    public string IssueDescription { get; }
    public string IssueKind { get; }
    public string CustomInfo { get; }
    public List<IssueInfoHiglighting> Highlightings { get; }
    public string TabId { get; }
    public string MenuItemData { get; }
    public string Query { get; }
    public string StackFrames { get; }
    public IssueStatisticsArgs IssueStatisticsArgs { get; }
  }

  /// <summary>Which session's statistics an issue's details report to, and the kind of the issue.</summary>
  public sealed record IssueStatisticsArgs(int SessionId, int IssueKind);

  /// <summary>A range of a details text and how it is highlighted.</summary>
  public sealed record IssueInfoHiglighting(IssueInfoHighlightingId Id, int Start, int End);

  /// <summary>The highlightings of an issue's details text.</summary>
  public enum IssueInfoHighlightingId
  {
    Default,
    Text,
    RegularText,
    RegularHeader,
    CoreGrayText,
    CoreTextBold,
    Metric,
    Number,
    NonspecificKeyword,
    Path
  }
}
