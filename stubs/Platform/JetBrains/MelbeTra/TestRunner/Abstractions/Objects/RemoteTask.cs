// Stand-in for the vendor platform's test runner's task: one unit of a test run (an assembly, a
// fixture, a test) that the test process runs, known by its id.
using System;

namespace JetBrains.MelbeTra.TestRunner.Abstractions.Objects
{
  public abstract class RemoteTask
  {
    protected RemoteTask(Guid id) { Id = id; }

    public Guid Id { get; }
  }
}
