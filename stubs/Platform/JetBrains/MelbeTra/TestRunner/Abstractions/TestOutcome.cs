// Stand-in for the vendor platform's test runner's outcome of a test task.
namespace JetBrains.MelbeTra.TestRunner.Abstractions
{
  public enum TestOutcome
  {
    Success,
    Failed,
    Ignored,
    Inconclusive
  }
}
