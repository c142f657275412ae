// Stand-in for the vendor platform's test runner's logger, which the test runner hands to the
// controllers it loads into a test process.
namespace JetBrains.MelbeTra.TestRunner.Abstractions
{
  public interface ILogger
  {
    bool IsTraceEnabled { get; }
    void Trace(string message);
    void Warn(string message);
    void Error(string message);
  }
}
