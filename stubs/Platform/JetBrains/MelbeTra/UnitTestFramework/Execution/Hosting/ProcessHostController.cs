// Stand-in for the vendor platform's host controller of plain runs: starts a test process as it is and waits for its end.
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public class ProcessHostController : ITaskRunnerHostController
  {
    public virtual async Task<int> RunProcess(IUnitTestRun run, ProcessStartInfo startInfo, Action<string> output)
    {
      startInfo.RedirectStandardOutput = true;
      startInfo.RedirectStandardError = true;
      startInfo.UseShellExecute = false;
      using var process = new Process { StartInfo = startInfo };
      process.OutputDataReceived += (_, e) => { if (e.Data != null) output(e.Data); };
      process.ErrorDataReceived += (_, e) => { if (e.Data != null) output(e.Data); };
      process.Start();
      process.BeginOutputReadLine();
      process.BeginErrorReadLine();
      // A launch that ends (the IDE stops it, the solution closes) ends its test processes.
      using var running = run.Lifetime.CreateNested();
      running.Lifetime.OnTermination(() => { try { if (!process.HasExited) process.Kill(true); } catch (InvalidOperationException) { } });
      await process.WaitForExitAsync();
      return process.ExitCode;
    }
  }
}
