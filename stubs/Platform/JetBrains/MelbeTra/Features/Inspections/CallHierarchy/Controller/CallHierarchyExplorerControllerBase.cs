// Stand-in for the vendor platform's CallHierarchyExplorerControllerBase: the tree model of a call
// hierarchy over its strategy's tree, how its nodes are presented, and navigation to their elements.
/// <summary>The tree model of a call hierarchy: its root and the children its strategy found.</summary>
/// <summary>Presents a node of a call hierarchy: the name of its element.</summary>
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.TreeModels;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Strategy;
using JetBrains.ProjectModel;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Controller
{
  /// <summary>
  /// A controller holds a lifetime nested in its given one and a tree model over its strategy's
  /// graph, rooted at the graph's root node; navigation opens the node's element as an occurrence
  /// when one exists. GetNodes walks only cached children, and the presenter shows an element's
  /// short name, else the value's text.
  /// </summary>
  public abstract class CallHierarchyExplorerControllerBase
  {
    private readonly ISolution mySolution;

    protected CallHierarchyExplorerControllerBase(ISolution solution, Lifetime lifetime, CallGraphTreeStrategyBase strategy)
    {
      mySolution = solution;
      LifetimeDefinition = lifetime.CreateNested();
      Model = new CallHierarchyTreeModel(strategy.Tree);
    }

    public LifetimeDefinition LifetimeDefinition { get; }
    public CallHierarchyTreeModel Model { get; }
    public CallHierarchyPresenter Presenter { get; } = new CallHierarchyPresenter();

    public void Navigate(CallHierarchyNode node, CallHierarchyNode parent, PopupWindowContextSource source, bool requestFocus, TabOptions tabOptions) =>
      node.Element.Element.CreateOccurrence()?.Navigate(mySolution, source, requestFocus, tabOptions);
  }

  public sealed class IncomingCallsController : CallHierarchyExplorerControllerBase
  {
    public IncomingCallsController(ISolution solution, Lifetime lifetime, CallGraphTreeStrategyBase strategy) : base(solution, lifetime, strategy) { }
  }

  public sealed class OutgoingCallsController : CallHierarchyExplorerControllerBase
  {
    public OutgoingCallsController(ISolution solution, Lifetime lifetime, CallGraphTreeStrategyBase strategy) : base(solution, lifetime, strategy) { }
  }

  public sealed class CallHierarchyTreeModel : TreeModel
  {
    private readonly CallGraphTree myTree;

    public CallHierarchyTreeModel(CallGraphTree tree)
    {
      myTree = tree;
      Update();
    }

    protected override IEnumerable<object> GetRootValues() => new object[] { myTree.RootNode };
    protected override IEnumerable<object> GetChildValues(object value) => value is CallHierarchyNode node ? myTree.GetChildren(node) : Enumerable.Empty<object>();

    /// <summary>The model's nodes of a call hierarchy's node.</summary>
    public IEnumerable<TreeModelNode> GetNodes(object value)
    {
      var found = new List<TreeModelNode>();
      void Walk(IEnumerable<TreeModelNode> nodes)
      {
        foreach (var node in nodes)
        {
          if (Equals(node.DataValue, value)) found.Add(node);
          if (HasAnyCachedChildren(node)) Walk(node.Children);
        }
      }
      Walk(Roots);
      return found;
    }
  }

  public sealed class CallHierarchyPresenter
  {
    public void UpdateItem(object value, TreeModelNode node, IPresentableItem item, PresentationState state) =>
      item.RichText = (value as CallHierarchyNode)?.Element.Element.ShortName ?? value?.ToString() ?? "";
  }
}
