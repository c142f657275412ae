/*
 * Contract for running a set of requested tests within a lifetime and asynchronously returning
 * their combined result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.AIJunie;

public interface ITestRunRequestHandler
{
  public Task<TestRunResult> RunTests(Lifetime lifetime, IReadOnlyCollection<TestRequestArgs> requestedTests);
}
