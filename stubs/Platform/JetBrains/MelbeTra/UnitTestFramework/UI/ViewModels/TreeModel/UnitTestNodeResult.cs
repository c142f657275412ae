// Stand-in for the vendor platform's result of a node of a session's tree: its own and its tests' statuses, duration, message and failed tests.
using System;
using JetBrains.MelbeTra.UnitTestFramework.Execution;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public sealed class UnitTestNodeResult
  {
    public UnitTestNodeResult(UnitTestStatusTuple status, TimeSpan duration, string shortMessage, int childrenFailCount, bool outdated)
    {
      Status = status;
      Duration = duration;
      ShortMessage = shortMessage;
      ChildrenFailCount = childrenFailCount;
      Outdated = outdated;
    }

    public UnitTestStatusTuple Status { get; }
    public TimeSpan Duration { get; }
    public string ShortMessage { get; }
    public int ChildrenFailCount { get; }
    public bool Outdated { get; }
  }
}
