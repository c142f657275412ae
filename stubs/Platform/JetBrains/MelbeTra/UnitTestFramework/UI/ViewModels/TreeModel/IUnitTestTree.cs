// Stand-in for the vendor platform's IUnitTestTree: a tree of unit-test elements (by project, then class, then test).
using System.Collections.Generic;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public interface IUnitTestTree
  {
    IUnitTestTreeNode Root { get; }

    /// <summary>The elements the tree shows.</summary>
    IReadOnlyCollection<Int32<IUnitTestElement>> Items { get; }

    IEnumerable<TreeModelNode> GetNodes(Int32<IUnitTestElement> elementId);
    IEnumerable<IUnitTestTreeNode> GetNodes(IUnitTestElement element);
    TNode EvaluateTo<TNode>(Int32<IUnitTestElement> elementId) where TNode : class;

    /// <summary>Fires when the tree's nodes change.</summary>
    ISignal<Unit> Changed { get; }
  }
}
