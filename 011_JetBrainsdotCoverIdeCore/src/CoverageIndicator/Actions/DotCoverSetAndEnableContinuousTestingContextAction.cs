/*
 * Declares two context actions that send the unit test elements selected in the session in context
 * to continuous testing. They differ only in the SessionAction they report: Set for one, Add for
 * the other. The shared behaviour lives in their common base class.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.dotCover.Ide.Core.UnitTesting;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Actions
{
  [ActionAttribute(typeof(Strings), "DotCoverSetTestsToContinuousTestingContextActionText")]
  public class DotCoverSetTestsToContinuousTestingContextAction : DotCoverTestsToContinuousTestingActionBase
  {
    /// <summary>
    /// Set reports replacing the continuous testing contents with the selection.
    /// </summary>
    protected override SessionAction Action => SessionAction.Set;

    protected override UnitTestElements GetUnitTestElements(IDataContext context) =>
      context.TryGetSelectedUnitTestElementsFromContextSession();
  }

  [ActionAttribute(typeof(Strings), "DotCoverAppendTestsToContinuousTestingContextActionText")]
  public class DotCoverAppendTestsToContinuousTestingContextAction : DotCoverTestsToContinuousTestingActionBase
  {
    /// <summary>
    /// Add reports adding the selection to what continuous testing already holds.
    /// </summary>
    protected override SessionAction Action => SessionAction.Add;

    /// <summary>
    /// This can be null when the context has no session or no selection.
    /// </summary>
    protected override UnitTestElements GetUnitTestElements(IDataContext context) =>
      context.TryGetSelectedUnitTestElementsFromContextSession();
  }
}
