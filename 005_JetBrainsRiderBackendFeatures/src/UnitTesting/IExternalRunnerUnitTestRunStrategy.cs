/*
 * A unit test run strategy that can report its external runner's process id, or null.
 */
using JetBrains.MelbeTra.UnitTestFramework.Execution;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public interface IExternalRunnerUnitTestRunStrategy : IUnitTestRunStrategy
  {
    int? TryGetRunnerProcessId();
  }
}
