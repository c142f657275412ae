using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Actions.CoveringTestsPopup
{
  /// <summary>
  /// The tests of the covering-tests popup in an action's context, each with its session: all of
  /// them, and those selected.
  /// </summary>
  public static class CoveringTestsPopupDataConstants
  {
    public static readonly DataConstant<IEnumerable<Pair<IUnitTestSession, UnitTestElements>>> All_TESTS =
      new DataConstant<IEnumerable<Pair<IUnitTestSession, UnitTestElements>>>("CoveringTestsPopup.AllTests");

    public static readonly DataConstant<IEnumerable<Pair<IUnitTestSession, UnitTestElements>>> SELECTED_TESTS =
      new DataConstant<IEnumerable<Pair<IUnitTestSession, UnitTestElements>>>("CoveringTestsPopup.SelectedTests");
  }
}
