/*
 * Declares an error-severity daemon highlighting for the document range that covers a list of
 * sequence points. Validity and range are read live from the range marker, so the highlighting
 * follows edits and turns invalid when the marker does. The typed find-issues callback is wrapped
 * into a plain action that supplies the sequence point ids, so consumers can run it without
 * knowing the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model.Id;
using DPA.Core.Presentation.Impl.Highlightings;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace DPA.Core.PsiComponents
{
  [StaticSeverityHighlighting(Severity.ERROR, typeof(DpaErrors), OverlapResolve = OverlapResolveKind.WARNING, ToolTipFormatString = "ToolTipFormatString")]
  public class SequencePointsHighlighting : IHighlighting
  {
    public IRangeMarker Marker { get; }
    public SuppressActionsGenerator ActionsGenerator { get; }
    public Action ReanalyzeAction { get; }
    public Action FindIssuesAction { get; }

    public List<SequencePointInfo> SequencePoints { get; }

    public SequencePointsHighlighting(List<SequencePointInfo> sequencePoints, IRangeMarker marker, Action reanalyzeAction, Action<IEnumerable<SequencePointId>> findIssuesAction, SuppressActionsGenerator suppressActionsGenerator)
    {
      Marker = marker;
      SequencePoints = sequencePoints;
      ActionsGenerator = suppressActionsGenerator;
      ReanalyzeAction = reanalyzeAction;
      // The lambda captures the list and the Select runs lazily, so the ids come from the list's
      // contents when the action is invoked. Items added to the list after construction are
      // included.
      FindIssuesAction = () => findIssuesAction(sequencePoints.Select(sp => sp.SequencePoint.Id));
    }

    public string ToolTip => "Tooltip";
    public string ErrorStripeToolTip => "ErrorStripeToolTip";

    public bool IsValid()
    {
      return Marker.IsValid;
    }

    public DocumentRange CalculateRange()
    {
      return Marker.DocumentRange;
    }

    public override string ToString()
    {
      return $"Marker {Marker.DocumentRange}, SPs ({SequencePoints.AggregateString(", ")})";
    }
  }
}
