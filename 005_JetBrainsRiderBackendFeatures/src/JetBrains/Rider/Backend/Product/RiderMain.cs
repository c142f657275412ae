/*
 * Runs the backend host's main loop. It prints the port, logs the environment, marks the current
 * thread as the UI thread and subscribes to the frontend's shutdown flag. It then blocks in the
 * dispatcher loop until that flag turns true and the dispatcher is shut down. It returns 0 on a
 * normal exit, or 1 after logging the message of any exception raised during setup or the loop.
 */
using System;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.Rider.Backend.Env;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.Threading;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Concurrency;

namespace JetBrains.Rider.Backend.Product
{
  [ZoneMarker(typeof(IRiderFeatureZone), typeof(IRiderModelZone))]
  public class RiderMain
  {
    [PublicStaticIntMain]
    public static int Main(Lifetime lifetime, IRiderSettings settings, ILogger logger, ProtocolComponent protocol,
      RdShellModel shellModel, ApplicationShutdownRequests shutdownRequests)
    {
      try
      {
        Console.WriteLine("Starting MelbeTra Host Port={0}", settings.Port);
        logger.Verbose("AttachByMessageBoxListener");
        logger.LogEnvironmentVariables();

        // The thread that calls Main becomes the UI thread for the smoothness toolkit;
        // JetDispatcher.Run below also runs on this thread.
        UiSmoothnessToolkit.UiThread = System.Threading.Thread.CurrentThread;
        
        // Handles shutdown request from frontend
        shellModel.ShutdownRequest.WhenTrue(lifetime, lt =>
        {
          logger.Verbose("Host shutdown has requested from frontend");
          // Shutdown listeners are notified before the dispatcher stops, while its loop is still
          // running.
          shutdownRequests.ShutdownRequested();
          // Queues the dispatcher shutdown, which lets JetDispatcher.Run below return so Main can
          // exit with 0.
          JetDispatcher.CurrentDispatcher.BeginInvokeShutdown();
        });
        
        // Blocks here for the life of the host; the shutdown subscription above is the path shown
        // that ends this call.
        JetDispatcher.Run();
        return 0;
      }
      catch (Exception e)
      {
        // Only the message is logged, not the stack trace.
        logger.Error(e.Message);
        return 1;
      }
    }
  }
}
