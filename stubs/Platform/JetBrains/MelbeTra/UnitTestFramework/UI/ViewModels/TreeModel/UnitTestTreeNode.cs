// Stand-in for the vendor platform's nodes of a unit-test tree: a project's node or an element's, with the tests below it and, in a session's tree, its result.
using System.Linq;
using JetBrains.Application.UI.TreeModels;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public class UnitTestTreeNode : UnitTestSessionTree.Node
  {
    public UnitTestTreeNode(TreeModelNode parent, object dataValue, UnitTestViewModel viewModel, string text, IconId icon)
      : base(parent, dataValue)
    {
      ViewModel = viewModel;
      RichText = new Property<RichText>("UnitTestTreeNode.RichText", new RichText(text));
      EntityIcon = new Property<IconId>("UnitTestTreeNode.EntityIcon", icon);
      TestsCount = new LazyNodeValue<int>(() => Element?.Kind == UnitTestElementKind.Test ? 1 : Children.Sum(c => c.TestsCount.Value));
    }

    public override UnitTestViewModel ViewModel { get; }
    public override IProperty<RichText> RichText { get; }
    public override IProperty<IconId> EntityIcon { get; }
    public override LazyNodeValue<int> TestsCount { get; }

    /// <summary>The element the node shows, null for a group of elements.</summary>
    public IUnitTestElement Element => (ViewModel as TestElementViewModel)?.Element;
  }

  /// <summary>A node of a session's tree, with its result in the session.</summary>
  public sealed class UnitTestSessionTreeNode : UnitTestTreeNode, IUnitTestSessionTreeNode
  {
    public UnitTestSessionTreeNode(Filters.UnitTestSessionTree tree, TreeModelNode parent, object dataValue, UnitTestViewModel viewModel, string text, IconId icon)
      : base(parent, dataValue, viewModel, text, icon) =>
      Result = new LazyNodeValue<UnitTestNodeResult>(() => tree.GetResult(this));

    public LazyNodeValue<UnitTestNodeResult> Result { get; }
  }
}
