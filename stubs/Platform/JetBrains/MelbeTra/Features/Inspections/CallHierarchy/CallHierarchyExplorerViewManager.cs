// Stand-in for the vendor platform's CallHierarchyExplorerViewManager: makes the strategies and
// controllers of the call hierarchies in each direction.
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Controller;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Strategy;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using System;

namespace JetBrains.MelbeTra.Features.Inspections.CallHierarchy
{
  /// <summary>
  /// Creates incoming or outgoing strategies from a root node and controllers over a strategy
  /// sharing its solution and lifetime; GetDeclaredElement unwraps a node's element.
  /// </summary>
  [SolutionComponent]
  public class CallHierarchyExplorerViewManager
  {
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;

    public CallHierarchyExplorerViewManager(Lifetime lifetime, ISolution solution)
    {
      myLifetime = lifetime;
      mySolution = solution;
    }

    public CallGraphTreeStrategyBase CreateIncomingStrategy(CallHierarchyNode root, Func<CallHierarchyNode, bool> filter) => new IncomingCallsStrategy(root);
    public CallGraphTreeStrategyBase CreateOutgoingStrategy(CallHierarchyNode root, Func<CallHierarchyNode, bool> filter) => new OutgoingCallsStrategy(root);
    public CallHierarchyExplorerControllerBase CreateIncomingController(string title, CallGraphTreeStrategyBase strategy) => new IncomingCallsController(mySolution, myLifetime, strategy);
    public CallHierarchyExplorerControllerBase CreateOutgoingController(string title, CallGraphTreeStrategyBase strategy) => new OutgoingCallsController(mySolution, myLifetime, strategy);

    public static IDeclaredElement GetDeclaredElement(CallHierarchyNode node) => node.Element.Element;
  }
}
