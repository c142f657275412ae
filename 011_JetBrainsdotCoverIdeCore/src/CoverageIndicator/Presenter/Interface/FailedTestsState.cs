/*
 * Steps through a session's failed tests in a cycle, opening the session with one failed test
 * selected each time.
 */
using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface
{
  public class FailedTestsState
  {
    private readonly IUnitTestSession mySession;
    private readonly IReadOnlyList<Int32<IUnitTestElement>> myFailedTests;

    /// <summary>
    /// Has no session and no tests, so navigation on it returns false without calling the session
    /// manager.
    /// </summary>
    public static readonly FailedTestsState Empty =
      new FailedTestsState(null, EmptyList<Int32<IUnitTestElement>>.ReadOnly);

    private int myCurrentIndex = 0;

    public FailedTestsState(IUnitTestSession session, IReadOnlyList<Int32<IUnitTestElement>> failedTests)
    {
      mySession = session;
      myFailedTests = failedTests;
    }

    public bool NavigateToFailedTest(IUnitTestSessionManager sessionManager)
    {
      if (myFailedTests.Count == 0)
        return false;

      // The index advances on each call and wraps with modulo. With 3 failed tests, successive
      // calls select indices 0, 1, 2, 0.
      var i = (myCurrentIndex++) % myFailedTests.Count;
      sessionManager.OpenSession(mySession,
        showPresentation: true,
        selectedTests: new Int32<IUnitTestElement>[] {myFailedTests[i]});

      return true;
    }
  }
}
