// Stand-in for the vendor platform's unit-test tree models: the elements that a source gives, under their projects; the tree is built again (keeping the nodes of the elements that stay) when its elements change.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.TreeModels.New;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public class UnitTestTree : LiveTreeGroupModel<Int32<IUnitTestElement>>, IUnitTestTree
  {
    private readonly Func<IEnumerable<IUnitTestElement>> myElements;
    private readonly IUnitTestViewModelFactory myViewModels;
    private readonly Dictionary<object, UnitTestTreeNode> myNodes = new Dictionary<object, UnitTestTreeNode>();
    private readonly Dictionary<Int32<IUnitTestElement>, UnitTestTreeNode> myByElement = new Dictionary<Int32<IUnitTestElement>, UnitTestTreeNode>();

    public UnitTestTree(Lifetime lifetime, IUnitTestElementStore store, Func<IEnumerable<IUnitTestElement>> elements, IUnitTestViewModelFactory viewModels)
    {
      myElements = elements;
      myViewModels = viewModels;
      Root = CreateNode(null, null, new UnitTestViewModel(null), "");
      store.Changed.Advise(lifetime, _ => Rebuild());
      Rebuild();
    }

    public UnitTestTreeNode Root { get; }
    IUnitTestTreeNode IUnitTestTree.Root => Root;
    public ISignal<Unit> Changed { get; } = new Signal<Unit>();
    public override IReadOnlyCollection<Int32<IUnitTestElement>> Items { get { lock (myNodes) return myByElement.Keys.ToList(); } }

    public void Rebuild()
    {
      using (UT.WriteLock())
      lock (myNodes)
      {
        var elements = myElements().ToList();
        var kept = new HashSet<UnitTestTreeNode>();
        foreach (var element in elements.OrderBy(e => e.Parent == null ? 0 : 1))
        {
          if (!myNodes.TryGetValue(element.Project, out var projectNode))
            myNodes[element.Project] = projectNode = CreateNode(Root, element.Project, new UnitTestViewModel(element.Project), element.Project.Name);
          kept.Add(projectNode);
          var parent = element.Parent != null && myNodes.TryGetValue(element.Parent.Id, out var parentNode) ? parentNode : projectNode;
          if (!myNodes.TryGetValue(element.Id, out var node))
            myNodes[element.Id] = node = CreateNode(parent, element.Id, myViewModels.CreateViewModel(element), element.ShortName);
          myByElement[element.Id] = node;
          kept.Add(node);
        }
        foreach (var (key, node) in myNodes.ToList().Where(n => !kept.Contains(n.Value)))
        {
          node.Remove();
          myNodes.Remove(key);
          if (key is Int32<IUnitTestElement> id) myByElement.Remove(id);
        }
      }
      Invalidate();
      Changed.Fire(Unit.Instance);
    }

    /// <summary>The nodes' values are computed again when next read.</summary>
    protected void Invalidate()
    {
      foreach (var node in new[] { Root }.Concat(Root.Descendants()).OfType<UnitTestTreeNode>())
      {
        node.TestsCount.Invalidate();
        (node as UnitTestSessionTreeNode)?.Result.Invalidate();
      }
    }

    protected virtual UnitTestTreeNode CreateNode(TreeModelNode parent, object dataValue, UnitTestViewModel viewModel, string text) =>
      new UnitTestTreeNode(parent, dataValue, viewModel, text, null);

    public override IEnumerable<ITreeModelNode> GetNodes(Int32<IUnitTestElement> item)
    {
      lock (myNodes) return myByElement.TryGetValue(item, out var node) ? new ITreeModelNode[] { node } : new ITreeModelNode[0];
    }

    IEnumerable<TreeModelNode> IUnitTestTree.GetNodes(Int32<IUnitTestElement> elementId) => GetNodes(elementId).Cast<TreeModelNode>();

    public IEnumerable<IUnitTestTreeNode> GetNodes(IUnitTestElement element) => GetNodes(element.Id);

    public TNode EvaluateTo<TNode>(Int32<IUnitTestElement> elementId) where TNode : class => GetNodes(elementId).OfType<TNode>().FirstOrDefault();
  }
}
