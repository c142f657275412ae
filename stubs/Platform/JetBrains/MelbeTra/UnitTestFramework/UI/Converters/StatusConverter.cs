// Stand-in for the vendor platform's StatusConverter: the text of a node's status (its message, or its failed tests and duration).
using System;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Converters
{
  public static class StatusConverter
  {
    public static RichText Convert(bool isGroup, UnitTestStatusTuple status, TimeSpan duration, string shortMessage, int childrenFailCount, bool outdated)
    {
      var text = status.Merged.ToHighestStatus().ToString();
      if (childrenFailCount > 0) text += $", {childrenFailCount} failed";
      if (duration > TimeSpan.Zero) text += $" ({duration.TotalMilliseconds:0} ms)";
      if (!string.IsNullOrEmpty(shortMessage)) text += ": " + shortMessage;
      return new RichText(text);
    }
  }
}
