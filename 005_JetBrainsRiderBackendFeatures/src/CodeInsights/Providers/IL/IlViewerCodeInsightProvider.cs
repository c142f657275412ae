/*
 * Provides the "IL code" code-vision entry. When the entry is clicked, it opens the file that
 * holds the highlighted range, puts the caret inside that range and then opens the IL viewer. If
 * the range is invalid, nothing happens. If the document has no project file, the viewer opens
 * without navigating.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.IDE;
using JetBrains.IDE.Common;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Daemon.CodeInsights;
using JetBrains.MelbeTra.ExternalSources.ILViewer;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Application.Settings;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.CodeInsights.Providers.IL
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class IlViewerCodeInsightProvider : ICodeInsightsProvider
  {
    public const string Id = "IL code";
    static public string TooltipText = Strings.ShowILCode_Text;

    private readonly ILogger myLogger;
    private readonly IThreading myThreading;


    public string ProviderId => Id;
    public string DisplayName => Strings.ILCode_Text;
    public CodeVisionAnchorKind DefaultAnchor => CodeVisionAnchorKind.Default;
    public ICollection<CodeVisionRelativeOrdering> RelativeOrderings { get; }

    /// <summary>
    /// The entry is offered in every solution.
    /// </summary>
    public bool IsAvailableIn(ISolution solution)
    {
      return true;
    }

    public void OnClick(CodeInsightsHighlighting highlighting, ISolution solution)
    {
      // OnClick(highlightInfo...) is used
    }

    public void OnExtraActionClick(CodeInsightsHighlighting highlighting, string actionId, ISolution solution)
    {
      // OnExtraActionClick(highlightInfo...) is used
    }

    public void OnClick(CodeInsightHighlightInfo highlightInfo, ISolution solution, CodeInsightsClickInfo clickInfo)
    {
      // The IL viewer manager may be absent, so each call on it is null-conditional.
      var ilViewerManager = solution.TryGetComponent<IIlViewerManager>();
      var range = highlightInfo.CodeInsightsHighlighting.Range;
      if (!range.IsValid()) 
      {
        myLogger.Trace("!documentRange.IsValid()");
        return;
      }

      var document = Assertion.NotNull(range.Document, "document");
      // TryGetProjectFile can return null for a document that belongs to no project; that case is
      // handled in the else branch.
      var projectFile = DocumentManager.GetInstance(solution).TryGetProjectFile(document);
      if (projectFile != null)
        solution.GetComponent<IEditorManager>()
          .OpenProjectFile(projectFile, OpenFileOptions.DefaultActivate, myThreading,
            textControl =>
            {
              var caretOffset = textControl.Caret.Offset();
              var textRange = range.TextRange;
              
              // The caret stays where it is if it is already inside the range, otherwise it goes
              // to the range start: for a range of 100–140, a caret at 120 stays and a caret at 10
              // moves to 100.
              var offset = textRange.Contains(caretOffset) ? caretOffset : textRange.StartOffset;
              
              // The caret is moved only when the offset is inside the document.
              if (document.DocumentRange.Contains(offset))
                textControl.Caret.MoveTo(offset, CaretVisualPlacement.DontScrollIfVisible);
              
              // The viewer is opened inside the callback, after the file has opened and the caret
              // has been placed.
              ilViewerManager?.ShowIlViewer(CodeType.IL);
            });
      else
      {
        myLogger.Error("projectFile = null");
        // Without a project file there is no editor to navigate to, so only the viewer is opened.
        ilViewerManager?.ShowIlViewer(CodeType.IL);
      }
    }
    public void OnExtraActionClick(CodeInsightHighlightInfo highlightInfo, string actionId, ISolution solution)
    {
    }
  }
}
