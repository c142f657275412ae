/*
 * Forwards text written to the Tracer trace source into this worker's log at trace level, adding
 * itself as a listener when the worker is initialized.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Util.Logging;
using Microsoft.Data.Tools.Diagnostics;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.Startup;

namespace Rider.SqlProj.Worker.Logging
{
  [UsedImplicitly]
  class SsdtTraceListener : TraceListener, IWorkerInitializedListener
  {
    private readonly ILog myLog = Logger.GetLogger<SsdtTraceListener>();

    public override void Write(string message)
    {
      // Drops null messages and does nothing while trace logging is off; Write and WriteLine log
      // the same way, with no added line break.
      if (message != null && myLog.IsTraceEnabled())
        myLog.Trace(message);
    }

    public override void WriteLine(string message)
    {
      if (message != null && myLog.IsTraceEnabled())
        myLog.Trace(message);
    }

    public void WorkerInitialized(RdModels rdModels)
    {
      Tracer.TraceSource.Listeners.Add(this);
    }
  }
}
