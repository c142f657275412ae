// Stand-in for the vendor platform's nodes of a unit-test tree: a project's node or an element's, with the tests below it and, in a session's tree, its result.
using System.Linq;
using JetBrains.Application.UI.TreeModels;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public sealed class UnitTestTreeNode : TreeModelNode, IUnitTestSessionTreeNode
  {
    public UnitTestTreeNode(UnitTestTree tree, TreeModelNode parent, object dataValue, UnitTestViewModel viewModel, string text, IconId icon)
      : base(parent, dataValue)
    {
      ViewModel = viewModel;
      RichText = new Property<RichText>("UnitTestTreeNode.RichText", new RichText(text));
      EntityIcon = new Property<IconId>("UnitTestTreeNode.EntityIcon", icon);
      TestsCount = new LazyNodeValue<int>(() => Element?.Kind == UnitTestElementKind.Test ? 1 : Children.Sum(c => c.TestsCount.Value));
      Result = new LazyNodeValue<UnitTestNodeResult>(() => tree.GetResult(this));
    }

    public override UnitTestViewModel ViewModel { get; }
    public override IProperty<RichText> RichText { get; }
    public override IProperty<IconId> EntityIcon { get; }
    public override LazyNodeValue<int> TestsCount { get; }
    public LazyNodeValue<UnitTestNodeResult> Result { get; }

    /// <summary>The element the node shows, null for a group of elements.</summary>
    public IUnitTestElement Element => (ViewModel as TestElementViewModel)?.Element;
  }
}
