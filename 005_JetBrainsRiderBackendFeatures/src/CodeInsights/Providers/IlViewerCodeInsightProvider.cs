/*
 * Code-insight provider behind the IL code entries, available in every solution. A click through
 * the highlight-info overload opens the file holding the insight, puts the caret inside the
 * declaration, and then shows the IL viewer. If the document has no project file, it logs an error
 * and shows the viewer without navigating. The other click and extra-action handlers do nothing.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Daemon.CodeInsights;
using JetBrains.MelbeTra.ExternalSources.ILViewer;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.CodeInsights.Providers
{
  [ShellComponent]
  public class IlViewerCodeInsightProvider : ICodeInsightsProvider
  {
    public const string Id = "IL code";

    [NotNull] private readonly ILogger myLogger;

    [NotNull] private readonly IThreading myThreading;

    public string ProviderId => Id;

    public string DisplayName => Strings.ILCode_Text;

    public CodeVisionAnchorKind DefaultAnchor => CodeVisionAnchorKind.Default;
    public ICollection<CodeVisionRelativeOrdering> RelativeOrderings { get; }

    public bool IsAvailableIn(ISolution solution) => true;

    public void OnClick(CodeInsightsHighlighting highlighting, ISolution solution)
    {
    }

    public void OnExtraActionClick(CodeInsightsHighlighting highlighting, [NotNull] string actionId,
      ISolution solution)
    {
    }

    public void OnClick(CodeInsightHighlightInfo highlightInfo, ISolution solution)
    {
      // May come back null when no IL viewer component exists, which is why each later use goes
      // through ?.
      var ilViewerManager = solution.TryGetComponent<IIlViewerManager>();
      var documentRange = highlightInfo.CodeInsightsHighlighting.Range;

      // An invalid range gives nothing to navigate to, so the click ends after a trace message.
      if (!documentRange.IsValid())
      {
        myLogger.Trace()?.Log("!documentRange.IsValid()");
        return;
      }

      var document = documentRange.Document.NotNull("document");
      var projectFile =
          solution.GetComponent<DocumentManager>().TryGetProjectFile(document);

      if (projectFile != null)
      {
        solution.GetComponent<IEditorManager>().OpenProjectFile(projectFile,
            OpenFileOptions.DefaultActivate, myThreading, textControl =>
            {
              var currentCaretOffset = textControl.Caret.Offset();
              var textRange = documentRange.TextRange;

              // remember current caret placement if it is in the insights range;
              // otherwise navigate to the insights declaration
              var offset = textRange.Contains(currentCaretOffset) ? currentCaretOffset : textRange.StartOffset;

              // The offset is checked against the whole current document before the caret moves.
              // If the check fails, the move is skipped but the viewer is still shown.
              if (document.DocumentRange.Contains(offset))
                textControl.Caret.MoveTo(offset, CaretVisualPlacement.DontScrollIfVisible);

              // Called inside the open-file callback after the caret step, so the viewer opens
              // with the caret already placed.
              ilViewerManager?.ShowIlViewer(CodeType.Auto);
            });
      }
      else
      {
        myLogger.Error("projectFile = null");
        ilViewerManager?.ShowIlViewer(CodeType.Auto);
      }
    }

    public void OnExtraActionClick(CodeInsightHighlightInfo highlightInfo, [NotNull] string actionId,
      ISolution solution)
    {
    }

    /// <summary>
    /// Shared by every insight; the IL stage passes it as both tooltip arguments of each
    /// highlighting.
    /// </summary>
    public static string TooltipText = Strings.ShowILCode_Text;
  }
}
