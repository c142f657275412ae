// Stand-in for the vendor platform's IUnitTestTreeViewModel: a unit-test tree as a window shows it: its model, selection, filter and grouping.
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public interface IUnitTestTreeViewModel
  {
    IUnitTestTree TreeModel { get; }
    IProperty<IUnitTestTreeNode> SelectedNode { get; }
    IProperty<IList<IUnitTestTreeNode>> SelectedNodes { get; }
    IProperty<IUnitTestTreeFilter> Filter { get; }
    IProperty<UnitTestGrouping> Grouping { get; }
  }
}
