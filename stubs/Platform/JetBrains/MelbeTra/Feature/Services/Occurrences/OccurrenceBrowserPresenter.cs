// Stand-in for the vendor platform's OccurrenceBrowserPresenter: presents a found occurrence in a
// browser's tree by its text.
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.TreeModels;
using JetBrains.ProjectModel;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class OccurrenceBrowserPresenter : StructuredPresenter<TreeModelNode, IPresentableItem>
  {
    public OccurrenceBrowserPresenter(ISolution solution) { }

    public override void UpdateItem(object value, TreeModelNode node, IPresentableItem item, PresentationState state)
    {
      if (value is IOccurrence occurrence) item.RichText = new RichText(occurrence.DumpToString() ?? "");
    }
  }
}
