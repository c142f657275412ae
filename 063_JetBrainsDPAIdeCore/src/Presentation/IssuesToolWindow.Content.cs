using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DPA.Core.Model;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Common.Util.DataPipes;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Core.Presentation
{
  /// <summary>
  /// A tab's list of issues: those of its kinds that the IDE has, at most <see cref="MaxShownCount"/>,
  /// the largest last amount first, that the filters let through; a row each, with the kind's icon
  /// where the tab shows icons, the kind (and the allocated type) and the last amount. The empty list
  /// tells why it is empty; the actions run on the rows get the list's data rules.
  /// </summary>
  public partial class IssuesToolWindow
  {
    private readonly IReadyIssuesProvider myIssues;
    private readonly Func<IssueType, bool> myKinds;
    private readonly IconHostBase myIconHost;
    private readonly bool myWithIcons;
    private readonly BeTreeGrid myGrid = new BeTreeGrid(new List<string> { "Issue", "Amount" });
    private readonly DataProvider<Matchers> myMatchers = new DataProvider<Matchers> { Value = new Matchers(null, null) };
    private readonly DataProvider<int> myIncomingCount = new DataProvider<int>();
    private List<IssueNode> myShownNodes = new List<IssueNode>();

    /// <summary>The IDE's icons, options dialog (where the IDE has one) and controls' data rules come from the solution's components.</summary>
    protected IssuesToolWindow(Lifetime lifetime, ISolution solution, IReadyIssuesProvider issues, ModifiedRangeStorage rangeStorage,
      Func<IssueType, bool> kinds, bool withIcons)
    {
      myLogger = Logger.GetLogger(GetType());
      myIssues = issues;
      myKinds = kinds;
      myIconHost = solution.GetComponent<IconHostBase>();
      myWithIcons = withIcons;
      BindEmptyText(myGrid.EmptyText, lifetime, myIncomingCount, myMatchers, issues.State,
        () => myMatchers.Value = new Matchers(null, null),
        () => myMatchers.Value = myMatchers.Value with { IssueTypeMatcher = null },
        solution.TryGetComponent<IOptionsDialogViewOwner>());
      // The list has no search box here: the find action is not offered.
      var dataRules = new IssuesGridDataRules(rangeStorage, null, issueId =>
      {
        issues.OutdateIssue(issueId);
        return Task.CompletedTask;
      });
      solution.GetComponent<BeControlsDataRuleProvider>().Register(lifetime, myGrid, () => dataRules.GetDataRules(SelectedNodes()));
      issues.ActualIssues.AddRemove.Advise(lifetime, _ => Present());
      myMatchers.Subscribe(lifetime, _ => Present());
      Present();
    }

    public BeControl Content => myGrid;

    private IEnumerable<IssueNode> SelectedNodes()
    {
      var index = myGrid.SelectedRow.Value;
      return index >= 0 && index < myShownNodes.Count ? new[] { myShownNodes[index] } : Enumerable.Empty<IssueNode>();
    }

    private void Present()
    {
      var incoming = myIssues.ActualIssues.Values.Where(issue => myKinds(issue.Type)).ToList();
      var matchers = myMatchers.Value;
      myShownNodes = incoming
        .Where(issue => matchers.IssueTypeMatcher == null || matchers.IssueTypeMatcher(issue.Type))
        .Where(issue => matchers.SequencePointMatcher == null ||
                        issue.StackTrace?.FirstUserFrame?.SequencePoint is { } point && matchers.SequencePointMatcher(point.Id))
        .Select(issue => new IssueNode(issue))
        .OrderBy(node => node, ourIssuesOrderComparer)
        .Take(MaxShownCount)
        .ToList();
      myLogger.Verbose($"{incoming.Count} issues, {myShownNodes.Count} shown");
      myGrid.Rows.Clear();
      foreach (var node in myShownNodes)
      {
        var row = new BeGrid(GridOrientation.Horizontal);
        if (myWithIcons) row.Items.Add(new BeIcon(GetIcon(myIconHost, node.Issue.Type)));
        var text = node.Issue.Type.PresentFullName();
        row.Items.Add(new BeLabel(node.Issue.AllocatedTypeName == null ? text : text + ": " + node.Issue.AllocatedTypeName, false));
        row.Items.Add(new BeLabel(node.LastTotalAmount.ToString(), false));
        myGrid.Rows.Add(row);
      }
      myIncomingCount.Value = incoming.Count;
    }
  }
}
