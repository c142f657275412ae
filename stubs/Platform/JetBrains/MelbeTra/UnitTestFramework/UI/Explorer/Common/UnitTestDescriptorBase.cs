// Stand-in for the vendor platform's UnitTestDescriptorBase: the view model of a unit-test tree (the explorer's or a session's): its model, selection, filter and grouping.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.ProjectModel;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Explorer.Common
{
  public abstract class UnitTestDescriptorBase : IUnitTestTreeViewModel, ITreeViewController
  {
    protected readonly Lifetime myLifetime;
    protected readonly ISolution mySolution;

    protected UnitTestDescriptorBase(Lifetime lifetime, ISolution solution)
    {
      myLifetime = lifetime;
      mySolution = solution;
      SelectedNodes = new Property<IList<IUnitTestTreeNode>>("UnitTestDescriptor.SelectedNodes", new List<IUnitTestTreeNode>());
      SelectedNode.Change.Advise(lifetime, args =>
      {
        if (args.HasNew) SelectedNodes.Value = args.New == null ? new List<IUnitTestTreeNode>() : new List<IUnitTestTreeNode> { args.New };
      });
    }

    /// <summary>The tree (each kind of window holds its own kind of tree as TreeModel).</summary>
    public abstract IUnitTestTree TreeModelBase { get; }
    IUnitTestTree IUnitTestTreeViewModel.TreeModel => TreeModelBase;
    public IProperty<IUnitTestTreeNode> SelectedNode { get; } = new Property<IUnitTestTreeNode>("UnitTestDescriptor.SelectedNode");
    public IProperty<IList<IUnitTestTreeNode>> SelectedNodes { get; }
    public IProperty<IUnitTestTreeFilter> Filter { get; } = new Property<IUnitTestTreeFilter>("UnitTestDescriptor.Filter");
    public IProperty<UnitTestGrouping> Grouping { get; } = new Property<UnitTestGrouping>("UnitTestDescriptor.Grouping", new UnitTestGrouping(new IUnitTestTreeGroupProviderMarker[0]));

    /// <summary>Selects the first node of the element, which it gives (null where the tree does not show it).</summary>
    public IUnitTestTreeNode TrySelectElement(Int32<IUnitTestElement> elementId)
    {
      var node = TreeModelBase.GetNodes(elementId).OfType<IUnitTestTreeNode>().FirstOrDefault();
      if (node != null) SelectedNode.Value = node;
      return node;
    }
  }
}
