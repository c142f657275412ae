// Stand-in for the vendor platform's UnitTestResultManager: keeps the results of the tests of each session in memory; a group's result holds the statuses of its tests.
using System;
using System.Collections.Concurrent;
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  [SolutionComponent]
  public class UnitTestResultManager : IUnitTestResultManager
  {
    private readonly ConcurrentDictionary<(Guid, IUnitTestElement), (UnitTestResult, UnitTestResultData)> myResults =
      new ConcurrentDictionary<(Guid, IUnitTestElement), (UnitTestResult, UnitTestResultData)>();

    public ISignal<IUnitTestSession> ResultsChanged { get; } = new Signal<IUnitTestSession>();

    public UnitTestResult GetResult(IUnitTestElement element, IUnitTestSession session)
    {
      if (myResults.TryGetValue((session.Id, element), out var own)) return own.Item1;
      if (element.Children.Count == 0) return UnitTestResult.Unknown;
      // A group's status holds its tests' statuses, its duration is theirs summed.
      var status = UnitTestStatus.None;
      var duration = TimeSpan.Zero;
      foreach (var child in element.Children)
      {
        var result = GetResult(child, session);
        status |= result.Status;
        duration += result.Duration;
      }
      return new UnitTestResult(status == UnitTestStatus.None ? UnitTestStatus.Unknown : status, duration, "");
    }

    public UnitTestResult GetResult(Int32<IUnitTestElement> elementId, IUnitTestSession session)
    {
      var element = UT.Facade?.ElementRepository.GetBy(elementId);
      return element == null ? UnitTestResult.Unknown : GetResult(element, session);
    }

    public UnitTestResultData GetResultData(IUnitTestElement element, IUnitTestSession session) =>
      myResults.TryGetValue((session.Id, element), out var own) ? own.Item2 : null;

    public void SetResult(IUnitTestElement element, IUnitTestSession session, UnitTestResult result, UnitTestResultData data = null)
    {
      myResults[(session.Id, element)] = (result, data ?? new UnitTestResultData(session.Id, element.Id));
      ResultsChanged.Fire(session);
      UT.Events.Result.Updated.Fire(new UnitTestResultEventArgs(session, element, result));
    }

    public void MarkOutdated(IUnitTestElement element)
    {
      foreach (var entry in myResults)
      {
        if (!Equals(entry.Key.Item2, element) || entry.Value.Item1.Outdated) continue;
        var result = entry.Value.Item1;
        myResults[entry.Key] = (new UnitTestResult(result.Status, result.Duration, result.Message, true), entry.Value.Item2);
        var session = UT.Facade?.SessionRepository.GetById(entry.Key.Item1);
        if (session == null) continue;
        ResultsChanged.Fire(session);
        UT.Events.Result.Updated.Fire(new UnitTestResultEventArgs(session, element, myResults[entry.Key].Item1));
      }
    }
  }
}
