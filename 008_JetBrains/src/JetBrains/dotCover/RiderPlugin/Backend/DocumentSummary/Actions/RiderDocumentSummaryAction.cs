/*
 * An editor action that steps to the next uncovered statement through its base class. It also
 * shows a coverage summary for the focused editor. Update makes the action visible only when the
 * solution's dotCover document summary host is enabled and holds an indicator for the current text
 * control's id. The indicator's state chooses the icon, and its tooltip lines become the action's
 * text, flattened into a single HTML string.
 */
using System;
using System.Text;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.dotCover.Ide.Core.DocumentSummary.Actions;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.RdBackend.Common.Features.Icons;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DataContext;
using JetBrains.UI.Icons;

namespace JetBrains.dotCover.RiderPlugin.Backend.DocumentSummary.Actions
{
  [Action(typeof(Strings), nameof(Strings.GotoNextUncoveredStatementActionText))]
  public class RiderDocumentSummaryAction: GotoUncoveredStatementActionBase
  {
    protected override GotoStatementDirection Direction => GotoStatementDirection.Next;

    public override bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      // Hidden first, so every early return below leaves the action invisible, including a
      // rejection by the base class.
      presentation.Visible = false;

      if (!base.Update(context, presentation, nextUpdate)) 
        return false;

      // A null result covers several cases: no solution, a disabled host, no text control in the
      // context, a control without an id, or no indicator stored for that id.
      var indicator = GetDocumentIndicator(context);
      if (indicator is null)
        return false;
      
      presentation.Image = GetIcon(indicator.State, indicator.Outdated);
      presentation.Text = ToHtml(indicator.ToolTip.Lines);
      presentation.Visible = true;

      return true;
    }
    
    private static IconId GetIcon(RdDotCoverDocumentSummaryStateType state, bool isOutdated)
    {
      // Each of the five known states maps to one frontend icon. Any other enum value throws
      // ArgumentOutOfRangeException, so a state added to the model fails here until it gets its
      // own case.
      switch (state)
      {
        case RdDotCoverDocumentSummaryStateType.NotCovered:
          return new FrontendIconId("melbetra/DocumentSummaryPrivate/CoverageSummaryNotCovered.svg");
        case RdDotCoverDocumentSummaryStateType.CoveredPartlyFailed:
          return new FrontendIconId("melbetra/DocumentSummaryPrivate/CoverageSummaryPartlyFail.svg");
        case RdDotCoverDocumentSummaryStateType.CoveredPartlySuccessful:
          return new FrontendIconId("melbetra/DocumentSummaryPrivate/CoverageSummaryPartlySuccess.svg");
        case RdDotCoverDocumentSummaryStateType.CoveredFailed:
          return new FrontendIconId("melbetra/DocumentSummaryPrivate/CoverageSummaryFail.svg");
        case RdDotCoverDocumentSummaryStateType.CoveredSuccessful:
          return new FrontendIconId("melbetra/DocumentSummaryPrivate/CoverageSummarySuccess.svg");
        default:
          throw new ArgumentOutOfRangeException(nameof(state), state, null);
      }
    }
    
    private RdDotCoverDocumentSummaryIndicator? GetDocumentIndicator(IDataContext context)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);

      if (solution is null)
        return null;
      
      // The host's IsEnabled is checked before any text control lookup, so a disabled summary
      // never shows, even with indicators present.
      var host = solution.GetProtocolSolution().GetDotCoverModel().DocumentSummaryHost;
      if (host.IsEnabled.Value)
      {
        var textControl = context.TextControl();
        if (textControl is {})
        {
          var id = textControl.GetTextControlId();
          if (id is {})
            return host.Indicators.GetValueSafe(id);
          return null;
        }
      } 
      return null;
    }
    
    /// <summary>
    /// Lines are separated by &lt;br/&gt; and the parts within a line by single spaces. For
    /// example, lines [["75%", "covered"], ["outdated"]] give "75% covered&lt;br/&gt;outdated".
    /// Both a null list and an empty list give an empty string.
    /// </summary>
    public static string ToHtml(System.Collections.Generic.List<RichTextModel>? lines)
    {
      var builder= new StringBuilder();
      if (lines is null)
        return string.Empty;
      
      for (int i = 0; i < lines.Count; i++)
      {
        if (i > 0)
        {
          builder.Append("<br/>");
        }
        
        for (int p = 0; p < lines[i].Parts.Count; p++)
        {
          if (p > 0)
          {
            builder.Append(" ");
          }
          builder.Append(lines[i].Parts[p].Text);
        }
      }

      return builder.ToString();
    }
  }
}
