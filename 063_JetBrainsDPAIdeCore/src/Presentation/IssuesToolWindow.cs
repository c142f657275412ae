/*
 * Builds parts of the issues tool window's UI model: the empty-list message, hyperlinks, icons for
 * each issue type, percentage margins and the data rules behind grid actions. BindEmptyText
 * combines three data providers and builds a new empty-text model whenever any of them changes,
 * then binds it to an Rd property for the given lifetime. Grid data rules publish three callbacks
 * and, when nodes are selected, those nodes ordered by the shared static comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DPA.Core;
using DPA.Core.Actions;
using DPA.Core.DataCollector.Etw;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Presentation;
using DPA.Core.Presentation.Impl;
using DPA.Core.Processing;
using DPA.Core.Processing.Impl;
using DPA.Core.resources.DpaCore.ThemedIcons;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Help;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Shell.Actions;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.DPA.Ide.Core.Presentation
{
  [UsedImplicitly]
  public partial class IssuesToolWindow
  {
    private readonly ILogger myLogger;


    private const int MaxShownCount = 250;


    private static void BindEmptyText(
        IViewableProperty<BeEmptyText> emptyTextProperty,
        Lifetime lifetime,
        IDataProvider<int> incomingIssuesCount,
        IDataProvider<Matchers> matchersProvider,
        IDataProvider<ProcessingState> processingState,
        System.Action clearAllFilters,
        System.Action clearTypeFilters,
        IOptionsDialogViewOwner optionsUtils)
    {
      // Packs the three latest values into one anonymous object so a single transform can choose a
      // message. The checks below run in order, and the first one that matches decides the text.
      incomingIssuesCount.Combine(matchersProvider, processingState, (incoming, matchers, state) => new {incoming, matchers, state})
        .Transform(value =>
        {
          // The initializing state is checked before the counts, so no filter hint appears before
          // any data has arrived.
          if (value.state == ProcessingState.Initializing)
            return new BeEmptyText("Waiting for data...".ToModelRichText());
          // With no incoming issues there is nothing to filter. Instead the text offers a Settings
          // action that opens the options dialog on this page id.
          if (value.incoming == 0)
          {
            var settingsAction = new BeUserAction();
            // The click subscription lasts as long as the binding lifetime, and a new action is
            // created each time the text is rebuilt.
            settingsAction.Click.Advise(lifetime, () =>
            {
              optionsUtils.Show(new OptionsDialogParameters{Page = "RiderDpaPageId"});
            });
            return new BeEmptyText(
              "No memory allocation issues found.".ToModelRichText(),
              new RichTextModel(new List<RichStringModel>
              {
                new RichStringModel("To detect issues, run your solution. To enable analysis during debugging, go to "),
                new RichStringModel("Settings", FontStyle: FontStyle.Bold | FontStyle.Italic)
              }),
              null,
              new List<BeUserAction> { settingsAction });
          }
          // When both the type matcher and the sequence point matcher are set, the text suggests
          // clearing only the type filters, so the sequence point filter stays in place.
          if (value.matchers.IssueTypeMatcher != null && value.matchers.SequencePointMatcher != null)
          {
            var clearTypeFiltersAction = new BeUserAction();
            clearTypeFiltersAction.Click.Advise(lifetime, clearTypeFilters);
            return new BeEmptyText("No matching issues found.".ToModelRichText(),
              "Clear type filters to view all related issues".ToModelRichText(), null,
              new List<BeUserAction> {clearTypeFiltersAction});
          }
          // In every other filtered case the text offers to clear all filters. With 12 incoming
          // issues it reads "Clear filters to view 12 issues".
          var clearAllFiltersAction = new BeUserAction();
          clearAllFiltersAction.Click.Advise(lifetime, clearAllFilters);
          return new BeEmptyText("No matching issues found.".ToModelRichText(),
            $"Clear filters to view {value.incoming} issues".ToModelRichText(), null,
            new List<BeUserAction> {clearAllFiltersAction});
        })
        .BindToRd(lifetime, emptyTextProperty);
    }

    /// <summary>
    /// The click handler stays subscribed until the lifetime ends.
    /// </summary>
    private static BeHyperLink CreateLink(string text, in Lifetime lifetime, System.Action action)
    {
      var link = new BeHyperLink(text);
      link.Click.Advise(lifetime, action);
      return link;
    }
    
    private class IssuesOrderComparer : IComparer<IssueNode>
    {
      public int Compare(IssueNode x, IssueNode y)
      {
        // The arguments are compared in reverse order, which gives descending order. Nodes with
        // amounts 10 and 30 sort as 30, then 10.
        return y.LastTotalAmount.CompareTo(x.LastTotalAmount);
      }
    }


    private static readonly IComparer<IssueNode> ourIssuesOrderComparer = new IssuesOrderComparer();

    /// <summary>
    /// Only Closure, Loh and TopSoh have icons. Any other issue type throws ApplicationException.
    /// </summary>
    private IconModel GetIcon(IconHostBase iconHostBase, IssueType elementIssueType)
    {
      switch (elementIssueType)
      {
        case IssueType.Closure:
          return iconHostBase.Transform(DpaCoreThemedIcons.Closure.Id);
        
        case IssueType.Loh:
          return iconHostBase.Transform(DpaCoreThemedIcons.Loh.Id);
        
        case IssueType.TopSoh:
          return iconHostBase.Transform(DpaCoreThemedIcons.Soh.Id);
        
        default: throw new ApplicationException();
      }
    }


    internal static BeMargin GetDefaultMargin() => CreateMargin(4, 2, 4, 2);
    
    /// <summary>
    /// All four sides use Percent units, passed in left, top, right, bottom order.
    /// </summary>
    internal static BeMargin CreateMargin(int left, int top, int right, int bottom)
    {
      return new BeMargin(
        new BeMarginItem(BeMarginType.Percent, left),
        new BeMarginItem(BeMarginType.Percent, top),
        new BeMarginItem(BeMarginType.Percent, right),
        new BeMarginItem(BeMarginType.Percent, bottom)
      );
    }

    
    /// <summary>
    /// Supplies the data context that actions read for the current grid selection.
    /// </summary>
    private class IssuesGridDataRules : BeTreeGridDataRuleProvider<IssueNode>
    {
      private readonly ModifiedRangeStorage myRangeStorage;
      private readonly System.Action myRequestFocusInSearch;
      private readonly Func<IssueId, Task> myMarkAsFixed;

      public IssuesGridDataRules(
          ModifiedRangeStorage rangeStorage, System.Action requestFocusInSearch, Func<IssueId, Task> markAsFixed)
      {
        myRangeStorage = rangeStorage;
        myRequestFocusInSearch = requestFocusInSearch;
        myMarkAsFixed = markAsFixed;
      }

      public override IEnumerable<IDataRule> GetDataRules(IEnumerable<IssueNode> nodes)
      {
        // These three callbacks are published whether or not any nodes are selected.
        yield return DefaultDataRules.CreateDataRule(DpaDataConstants.ModifiedRangeStorage, myRangeStorage);
        yield return DefaultDataRules.CreateDataRule(DpaDataConstants.RequestFocusInSearch, myRequestFocusInSearch);
        yield return DefaultDataRules.CreateDataRule(DpaDataConstants.MarkAsFixed, myMarkAsFixed);
        // The list is built once so the selection is enumerated a single time and can be counted
        // and indexed.
        var selectedNodes = nodes.ToList();
        if (selectedNodes.Count >= 1)
          yield return DefaultDataRules.CreateDataRule(DpaDataConstants.MultipleIssueNodes, selectedNodes.OrderBy(c => c, ourIssuesOrderComparer));
        // The single-node rule is added only for exactly one selected node. With one node, both
        // the multiple and single rules are published.
        if (selectedNodes.Count == 1)
          yield return DefaultDataRules.CreateDataRule(DpaDataConstants.SingleIssueNode, selectedNodes[0]);
      }
    }
  }
}
