using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.DocumentSummary.Model.Interface;
using JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model;
using JetBrains.dotCover.Ide.Core.Highlighting;
using JetBrains.dotCover.Ide.Core.Highlighting.Model.Interface;
using JetBrains.dotCover.RiderPlugin.Backend.Highlighting.Background;
using JetBrains.dotCover.RiderPlugin.Backend.Highlighting.LineMarkers;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.Highlighting
{
  /// <summary>
  /// Keeps the coverage of the solution's coverage workspace in the markup of each document that the
  /// IDE shows with a markup model: the statements' coverage highlighters are added to the backend's
  /// document markup, and each goes to the IDE in the coverage extension of the document's markup
  /// model, by the highlighter's id; the document summary indicator of each of the document's
  /// editors tells how many of its statements are covered. Each change of the document's coverage is applied after the one
  /// before it, by a read activity that collects the highlighters and adds them on its completion.
  /// </summary>
  [SolutionComponent]
  public class DotCoverRiderMarkupModelContributor
  {
    public interface ITaskRunner
    {
      void Run(Lifetime lifetime, Func<Task> func);
    }

    private static readonly Key<RdDotCoverMarkupModel> MarkupModelKey = new Key<RdDotCoverMarkupModel>("dotCoverMarkupModel");

    private readonly ITaskRunner myTaskRunner;
    private readonly IReadActivityRunner myReadActivityRunner;
    private readonly ITextControlHost myTextControlHost;
    private readonly RdDotCoverDocumentSummaryHost mySummaryHost;

    public DotCoverRiderMarkupModelContributor(Lifetime lifetime, ILogger logger, IShellLocks shellLocks, RiderMarkupHost markupHost,
      ISolutionCoverageWorkspaceController workspaceController, ISolution solution, ITextControlHost textControlHost, ISettingsStore settingsStore)
    {
      myTextControlHost = textControlHost;
      mySummaryHost = solution.GetProtocolSolution().GetDotCoverModel().DocumentSummaryHost;
      var showSummary = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide)
        .GetValueProperty(lifetime, (DocumentSummarySettings s) => s.ShowDocumentCoverageIndicator);
      mySummaryHost.IsEnabled.Value = showSummary.Value;
      showSummary.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) mySummaryHost.IsEnabled.Value = args.New;
      });
      myTaskRunner = new TaskRunnerAsync(logger, shellLocks);
      myReadActivityRunner = new ReadActivityRunner(lifetime, shellLocks);

      // The coverage of each workspace that the controller binds to is shown while the workspace
      // and the document are open.
      workspaceController.BoundToWorkspace.Advise(lifetime, workspace =>
        markupHost.MarkupAdapters.View(Lifetime.Intersect(lifetime, workspace.Lifetime), (adapterLifetime, adapter) =>
        {
          if (adapter is RiderMarkupModelContributor contributor)
            Contribute(adapterLifetime, contributor, workspace);
        }));
    }

    private void Contribute(Lifetime lifetime, RiderMarkupModelContributor contributor, IWorkspace workspace)
    {
      var coverageMarkup = new DocumentCoverageMarkup(lifetime, contributor.Document, workspace.SnapshotContainer);
      var info = new DocumentHighlightersInfo();
      var model = contributor.GetExtension(MarkupModelKey);

      void Update(CoverageChangedEventArgs args) => myTaskRunner.Run(lifetime, () =>
      {
        var statements = new Statements(args, info, HighlightingMode.LineBoomarksOnly);
        var context = new ReadActivityContext(contributor, coverageMarkup, contributor.Document, statements, info);
        return myReadActivityRunner.Start(lifetime, new TaskCompletionSource<Missing>(), context, _ => { }, Collect,
          completed =>
          {
            Apply(completed, model);
            UpdateSummary(completed);
          });
      });

      coverageMarkup.CoverageChanged.Advise(lifetime, Update);
      lifetime.OnTermination(() => contributor.DocumentMarkup.RemoveHighlighters(info));
      Update(new CoverageChangedEventArgs(null, null));
    }

    /// <summary>
    /// Reads the document's coverage and collects the highlighters of the statements that will have
    /// none once those of the change are removed.
    /// </summary>
    private static void Collect(ReadActivityContext context)
    {
      var statements = context.Statements;
      var info = context.ValidDocumentInfo;
      context.NewDocumentCoverageInfo = context.DocumentCoverageMarkup.GetStatementsCoverageInfo();

      var lineMarkerStatements = context.NewDocumentCoverageInfo.Where(statement =>
        !info.StatementLineMarkers.ContainsKey(statement.Second.StatementInfo.Id) ||
        statements.StatementsToRemoveLineMarkers.Contains(statement.Second.StatementInfo.Id) ||
        statements.StatementsToUpdateLineMarkers.Contains(statement.Second.StatementInfo.Id));

      var text = context.Document.GetText();
      foreach (var line in lineMarkerStatements.GroupBy(statement => LineRange(text, statement.First.StartOffset)))
      {
        var id = HighlightingUtils.GetHighlighterId(HighlightingUtils.GetSimpleCoverageSummary(line.Select(statement => statement.Second).ToList()));
        var marker = new RiderCoverageLineMarkerHighlighter(line.Key, id);
        foreach (var statement in line)
          context.LineMarkersToAdd.Add(marker, statement.Second.StatementInfo.Id);
      }
    }

    /// <summary>
    /// Tells each editor of the document how many of its statements are covered: none, some or
    /// all; a document without statements has no indicator.
    /// </summary>
    private void UpdateSummary(ReadActivityContext context)
    {
      var statements = context.NewDocumentCoverageInfo.ToList();
      var covered = statements.Count(statement => statement.Second.CoverageDetails.IsCovered);
      var state = covered == 0 ? RdDotCoverDocumentSummaryStateType.NotCovered
        : covered == statements.Count ? RdDotCoverDocumentSummaryStateType.CoveredSuccessful
        : RdDotCoverDocumentSummaryStateType.CoveredPartlySuccessful;
      var toolTip = new RdDotCoverDocumentSummaryToolTip(new List<RichTextModel>
        { new RichTextModel(new List<RichStringModel> { new RichStringModel($"{covered}/{statements.Count}") }) });
      foreach (var id in myTextControlHost.GetTextControlIds(context.Document))
      {
        if (statements.Count == 0)
          mySummaryHost.Indicators.Remove(id);
        else
          mySummaryHost.Indicators[id] = new RdDotCoverDocumentSummaryIndicator(state, false, toolTip);
      }
    }

    private static TextRange LineRange(string text, int offset)
    {
      var start = offset > 0 ? text.LastIndexOf('\n', Math.Min(offset, text.Length) - 1) + 1 : 0;
      var end = text.IndexOf('\n', start);
      return new TextRange(start, end < 0 ? text.Length : end);
    }

    /// <summary>
    /// Removes the highlighters of the change from the markup and the IDE's model, and adds the
    /// collected ones.
    /// </summary>
    private static void Apply(ReadActivityContext context, RdDotCoverMarkupModel model)
    {
      var markup = context.MarkupModelContributor.DocumentMarkup;
      var info = context.ValidDocumentInfo;
      var statements = context.Statements;

      void Remove(Dictionary<StatementId, IHighlighter> highlighters, IEnumerable<StatementId> ids)
      {
        foreach (var id in ids.ToList())
        {
          if (!highlighters.Remove(id, out var highlighter) || highlighters.ContainsValue(highlighter))
            continue;
          markup.RemoveHighlighter(highlighter);
          model.Markers.Remove(highlighter.Id);
        }
      }

      Remove(info.StatementBackgrounds, statements.StatementsToRemoveBackgrounds.Concat(statements.StatementsToUpdateBackgrounds));
      Remove(info.StatementLineMarkers, statements.StatementsToRemoveLineMarkers.Concat(statements.StatementsToUpdateLineMarkers));

      foreach (var pair in context.BackgroundsToAdd)
        foreach (RiderCoverageBackgroundHighlighter background in pair.Value)
        {
          var highlighter = markup.AddHighlighter(background.Range, background.HighlighterId, HighlighterLayer.ADDITIONAL_SYNTAX, background);
          info.StatementBackgrounds[pair.Key] = highlighter;
          model.Markers[highlighter.Id] = new RdDotCoverStatementMarker(background.Range.StartOffset, background.Range.EndOffset, background.HighlighterId, false);
        }

      foreach (var pair in context.LineMarkersToAdd)
      {
        var marker = pair.Key;
        var highlighter = markup.AddHighlighter(marker.Range, marker.HighlighterId, HighlighterLayer.ADDITIONAL_SYNTAX, marker);
        foreach (var id in pair.Value)
          info.StatementLineMarkers[id] = highlighter;
        model.Markers[highlighter.Id] = new RdDotCoverStatementMarker(marker.Range.StartOffset, marker.Range.EndOffset, marker.HighlighterId, true);
      }
    }
  }

  internal static class DocumentMarkupCoverageEx
  {
    /// <summary>Removes the document's coverage highlighters from its markup.</summary>
    public static void RemoveHighlighters(this IDocumentMarkup markup, DocumentHighlightersInfo info)
    {
      foreach (var highlighter in info.StatementBackgrounds.Values.Concat(info.StatementLineMarkers.Values).Distinct().ToList())
        markup.RemoveHighlighter(highlighter);
      info.StatementBackgrounds.Clear();
      info.StatementLineMarkers.Clear();
    }
  }
}
