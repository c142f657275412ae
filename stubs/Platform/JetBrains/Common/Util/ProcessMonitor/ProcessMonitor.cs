// Stand-in for the vendor platform's ProcessMonitor: the processor usage (percent of the
// machine since the last reading) and private memory (bytes) of a running process.
using System;
using System.Diagnostics;

namespace JetBrains.Common.Util.ProcessMonitor
{
  public class ProcessMonitor
  {
    private readonly Process myProcess;
    private TimeSpan myLastProcessorTime;
    private DateTime myLastTime;

    public ProcessMonitor(int processId)
    {
      myProcess = Process.GetProcessById(processId);
      myLastProcessorTime = myProcess.TotalProcessorTime;
      myLastTime = DateTime.UtcNow;
    }

    public double CpuUsage
    {
      get
      {
        myProcess.Refresh();
        var processorTime = myProcess.TotalProcessorTime;
        var now = DateTime.UtcNow;
        var elapsed = (now - myLastTime).TotalMilliseconds * Environment.ProcessorCount;
        var usage = elapsed > 0 ? (processorTime - myLastProcessorTime).TotalMilliseconds / elapsed * 100 : 0;
        myLastProcessorTime = processorTime;
        myLastTime = now;
        return usage;
      }
    }

    public long PrivateMemory
    {
      get
      {
        myProcess.Refresh();
        return myProcess.PrivateMemorySize64;
      }
    }
  }
}
