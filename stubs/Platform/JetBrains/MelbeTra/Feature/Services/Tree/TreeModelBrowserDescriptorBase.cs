// Stand-in for the vendor platform's TreeModelBrowserDescriptorBase: a browser's results as a tree,
// with the presenter of its items.
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.TreeModels;

namespace JetBrains.MelbeTra.Feature.Services.Tree
{
  public abstract class TreeModelBrowserDescriptorBase
  {
    public StructuredPresenter<TreeModelNode, IPresentableItem> Presenter { get; protected set; }
  }
}
