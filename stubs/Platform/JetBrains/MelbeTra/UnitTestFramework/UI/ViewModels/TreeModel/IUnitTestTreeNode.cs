// Stand-in for the vendor platform's IUnitTestTreeNode: a node of a unit-test tree (a project, a class, a test...).
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public interface IUnitTestTreeNode
  {
    IUnitTestTreeNode Parent { get; }
    IEnumerable<IUnitTestTreeNode> Children { get; }
    bool IsDisposed { get; }

    /// <summary>What the node shows: an element's view model, or a group's (with its data item).</summary>
    UnitTestViewModel ViewModel { get; }
    IProperty<RichText> RichText { get; }
    IProperty<IconId> EntityIcon { get; }

    /// <summary>How many tests are below the node (itself, for a test).</summary>
    LazyNodeValue<int> TestsCount { get; }

    bool IsDataValueOfType<T>(out T value);
  }
}
