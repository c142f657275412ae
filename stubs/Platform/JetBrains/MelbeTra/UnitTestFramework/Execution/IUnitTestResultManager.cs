// Stand-in for the vendor platform's IUnitTestResultManager: the results of the tests of each session.
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public interface IUnitTestResultManager
  {
    UnitTestResult GetResult(IUnitTestElement element, IUnitTestSession session);
    UnitTestResult GetResult(Int32<IUnitTestElement> elementId, IUnitTestSession session);
    UnitTestResultData GetResultData(IUnitTestElement element, IUnitTestSession session);

    /// <summary>Sets a test's result in a session; its groups take the statuses of their tests.</summary>
    void SetResult(IUnitTestElement element, IUnitTestSession session, UnitTestResult result, UnitTestResultData data = null);

    /// <summary>Marks the test's results in every session outdated (its code changed since they were got).</summary>
    void MarkOutdated(IUnitTestElement element);

    /// <summary>Fires with a session whose results changed.</summary>
    ISignal<IUnitTestSession> ResultsChanged { get; }
  }
}
