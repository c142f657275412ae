// Stand-in for the vendor platform's ITaskRunnerHostController: starts the test processes of a launch as its host provider does (as they are, under a debugger, under coverage).
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public interface ITaskRunnerHostController
  {
    /// <summary>Runs a test process of the run to its end; each line it writes goes to output; gives its exit code.</summary>
    Task<int> RunProcess(IUnitTestRun run, ProcessStartInfo startInfo, Action<string> output);
  }
}
