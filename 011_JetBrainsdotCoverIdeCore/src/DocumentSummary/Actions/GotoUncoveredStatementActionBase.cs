using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.dotCover.Ide.Core.DocumentSummary.Actions
{
  /// <summary>
  /// Moves the caret of the editor in context to the nearest uncovered statement of its document in
  /// the action's direction: the start of the nearest coverage highlighter of the document's markup
  /// with uncovered statements, going round the document's end.
  /// </summary>
  public abstract class GotoUncoveredStatementActionBase : IExecutableAction
  {
    private static readonly string[] ourUncoveredHighlighterIds = { "dotCover Code Marker (Uncovered)", "dotCover Code Marker (Partial Covered)" };

    protected abstract GotoStatementDirection Direction { get; }

    /// <summary>
    /// Available in an editor of an open solution.
    /// </summary>
    public virtual bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(ProjectModelDataConstants.SOLUTION) != null && context.TextControl() != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      var textControl = context.TextControl();
      var markup = solution?.GetComponent<IDocumentMarkupManager>().TryGetMarkupModel(textControl?.Document);
      if (markup == null)
        return;

      var offsets = markup.GetHighlightersEnumerable()
        .Where(highlighter => ourUncoveredHighlighterIds.Contains(highlighter.AttributeId))
        .Select(highlighter => highlighter.Range.StartOffset).Distinct().OrderBy(offset => offset).ToList();
      if (offsets.Count == 0)
        return;

      var caret = textControl.Caret.Offset();
      var target = Direction == GotoStatementDirection.Next
        ? offsets.Where(offset => offset > caret).DefaultIfEmpty(offsets[0]).First()
        : offsets.Where(offset => offset < caret).DefaultIfEmpty(offsets[offsets.Count - 1]).Last();
      textControl.Caret.MoveTo(target, CaretVisualPlacement.DontScrollIfVisible);
    }
  }
}
