// Stand-in for the vendor platform's SelectEmbracingConstructTracker: keeps, on each editor, the
// constructs that its selection was widened through, and selects the widened range.
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.SelectEmbracingConstruct
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class SelectEmbracingConstructTracker
  {
    private static readonly Key<Stack<ISelectedRange>> ourSelectedRangesKey = new("SelectEmbracingConstructTracker.SelectedRanges");

    public void ExtendSelection(ITextControl textControl, ISolution solution, DocumentRange documentRange, ISelectedRange selectedRange)
    {
      var selectedRanges = textControl.GetData(ourSelectedRangesKey);
      if (selectedRanges == null) textControl.PutData(ourSelectedRangesKey, selectedRanges = new Stack<ISelectedRange>());
      selectedRanges.Push(selectedRange);
      textControl.Selection.Ranges.Value = new List<DocumentRange> { documentRange };
    }
  }
}
