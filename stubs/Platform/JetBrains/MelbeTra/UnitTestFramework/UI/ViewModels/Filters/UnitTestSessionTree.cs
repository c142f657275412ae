// Stand-in for the vendor platform's UnitTestSessionTree: the tree of a session's tests; a test node's result is its result in the session, a group's holds its tests'.
using System;
using System.Linq;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Persistence;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel.Nodes;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public class UnitTestSessionTree : UnitTestTree, IUnitTestSessionTree
  {
    private readonly IUnitTestResultManager myResults;

    public UnitTestSessionTree(Lifetime lifetime, IUnitTestSession session, IUnitTestElementStore store, IUnitTestResultManager results, IUnitTestViewModelFactory viewModels)
      : base(lifetime, store, () => session.Elements, viewModels)
    {
      Session = session;
      myResults = results;
      session.Criterion.Change.Advise(lifetime, _ => Rebuild());
      results.ResultsChanged.Advise(lifetime, changed =>
      {
        if (changed.Id == session.Id) Invalidate();
      });
    }

    public IUnitTestSession Session { get; }
    public new UnitTestSessionTreeNode Root => (UnitTestSessionTreeNode)base.Root;

    protected override UnitTestTreeNode CreateNode(TreeModelNode parent, object dataValue, UnitTestViewModel viewModel, string text) =>
      new UnitTestSessionTreeNode(this, parent, dataValue, viewModel, text, null);

    /// <summary>A node's result: a test's in the session, else its tests' together.</summary>
    internal UnitTestNodeResult GetResult(UnitTestTreeNode node)
    {
      var element = node.Element;
      if (element?.Kind == UnitTestElementKind.Test)
      {
        var result = myResults.GetResult(element, Session);
        return new UnitTestNodeResult(new UnitTestStatusTuple(result.Status, UnitTestStatus.None), result.Duration, result.Message,
          0, false);
      }
      var children = node.Children.OfType<UnitTestSessionTreeNode>().Select(c => (c, c.Result.Value)).ToList();
      var propagated = children.Aggregate(UnitTestStatus.None, (s, c) => s | c.Item2.Status.Merged);
      var failed = children.Sum(c => c.Item2.ChildrenFailCount + (c.c.Element?.Kind == UnitTestElementKind.Test && c.Item2.Status.Has(UnitTestStatus.Failed) ? 1 : 0));
      return new UnitTestNodeResult(new UnitTestStatusTuple(UnitTestStatus.None, propagated), new TimeSpan(children.Sum(c => c.Item2.Duration.Ticks)), "", failed, false);
    }
  }
}
