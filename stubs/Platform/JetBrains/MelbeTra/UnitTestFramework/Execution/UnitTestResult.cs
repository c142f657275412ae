// Stand-in for the vendor platform's UnitTestResult: the status of a test in a session, how long it ran and its message.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public sealed class UnitTestResult
  {
    public static readonly UnitTestResult Unknown = new UnitTestResult(UnitTestStatus.Unknown, System.TimeSpan.Zero, "");

    public UnitTestResult(UnitTestStatus status, System.TimeSpan duration, string message, bool outdated = false)
    {
      Outdated = outdated;
      Status = status;
      Duration = duration;
      Message = message ?? "";
    }

    public UnitTestStatus Status { get; }
    public System.TimeSpan Duration { get; }
    public string Message { get; }

    /// <summary>The first line of the message.</summary>
    public string ShortMessage => Message.Split('\n')[0].TrimEnd('\r');

    /// <summary>Whether the test's code changed since it got this result.</summary>
    public bool Outdated { get; }
  }
}
