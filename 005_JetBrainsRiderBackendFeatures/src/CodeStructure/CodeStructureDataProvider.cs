/*
 * Supplies data rules for a file structure element selected on the frontend. It looks up the code
 * structure host of the current solution, takes the element at the selected index, and exposes
 * that element's tree model node under the tree browser's node key. No rules are returned when the
 * solution or host is missing, when the constant is of another kind, when the index is out of
 * range, or when the element has no node.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.TreeBrowser;
using JetBrains.Application.UI.TreeModels;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Rider.Model;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.RdBackend.Common.Features.ProjectModel;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  [ShellComponent]
  internal class CodeStructureDataProvider : IRdDataRuleProvider
  {
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly RiderSolutionManager mySolutionOwner;

    public CodeStructureDataProvider([NotNull]RiderSolutionManager solutionOwner, [NotNull] ILogger logger)
    {
      myLogger = logger;
      mySolutionOwner = solutionOwner;
    }

    public IEnumerable<IDataRule> GetDataRules(RdDataConstant constant)
    {
      var solution = mySolutionOwner.CurrentSolution;
      var structureHost = solution?.TryGetComponent<RiderCodeStructureHost>();
      if (structureHost == null)
        return EmptyList<IDataRule>.Instance;
      if (!(constant is RdFileStructureConstant structureConstant))
        return EmptyList<IDataRule>.Instance;
      var selectedIndex = structureConstant.SelectedIndex;
      // Index 0 is rejected along with any index past the end; with 5 elements, only 1 to 4 pass.
      if (selectedIndex < 1 || selectedIndex >= structureHost.StructureElements.Count)
      {
        myLogger.Warn($"Selected file structure member index={selectedIndex} is out of bounds. " +
                      $"Range is (1, {structureHost.StructureElements.Count - 1})");
        return EmptyList<IDataRule>.Instance;
      }

      var treeModelNode = structureHost.StructureElements[selectedIndex].Node;
      if (treeModelNode == null) return EmptyList<IDataRule>.Instance;
      // The rule wraps the single node in an array, because the tree-browser key expects a list of
      // nodes.
      var dataRule = new DataRule<IList<TreeModelNode>>("RiderFileStructure",
        TreeModelBrowser.TREE_MODEL_NODES, new[] {treeModelNode});
      return new[] {dataRule};
    }
  }
}
