/*
 * Runs the sidecar on a single-thread scheduler in the calling stack frame: it optionally watches
 * the parent process, opens an Rd client socket to the frontend port, waits up to a minute for the
 * connection and then registers the server's handlers. One lifetime ties these together; the
 * parent watchdog terminates it, and the finally block terminates it when Start leaves.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Ijent.Sidecar.Models;
using JetBrains.Ijent.Sidecar.Server;
using JetBrains.Ijent.Sidecar.Startup.Args;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Ijent.Sidecar.Startup;

internal static class IjentSidecarStarter
{
  /// <summary>
  /// The connection wait limit and the graceful-shutdown time given to the parent watchdog, both
  /// one minute.
  /// </summary>
  private static readonly TimeSpan ourRiderRdConnectionTimeout = TimeSpan.FromMinutes(1);
  private static readonly TimeSpan ourGracefulShutdownTimeout = TimeSpan.FromMinutes(1);

  public static void Start([NotNull] IjentSidecarParameters parameters)
  {
    LifetimeDefinition lifetimeDefinition = Lifetime.Define();
    Lifetime lifetime = lifetimeDefinition.Lifetime;

    try
    {
      SingleThreadScheduler.RunInCurrentStackframe(
        lifetime,
        "IJent Sidecar to Rider Frontend Scheduler",
        rawScheduler =>
        {
          // Started before connecting, so a parent exit is also caught while the connection wait
          // is pumping.
          StartListeningToParentExit(parameters.ParentPid, lifetimeDefinition.Terminate);

          IjentSidecarModel frontendModel = ConnectToFrontend(
            rawScheduler,
            lifetime,
            parameters.FrontendPort
          );

          var server = new IjentSidecarServer(lifetime, frontendModel);
          server.Start();
        }
      );
    }
    finally
    {
      lifetimeDefinition.Terminate();
    }
  }

  private static void StartListeningToParentExit(int? parentPid, Action onParentExit)
  {
    if (!parentPid.HasValue)
    {
      return;
    }

    ProcessWatchdog.StartWatchdogForPid(parentPid.Value, Lifetime.Eternal, ourGracefulShutdownTimeout, onParentExit);
  }

  [NotNull]
  private static IjentSidecarModel ConnectToFrontend([NotNull] SingleThreadScheduler scheduler, Lifetime lifetime,
    int port)
  {
    IjentSidecarModel frontendModel = CreateRdModel(scheduler, lifetime, port);

    // Pumps scheduler work on this thread until Connected turns true or one minute passes; on
    // timeout the exception reaches Main, which exits with code 1.
    if (
      !scheduler.PumpAndWaitFor(
        lifetime,
        ourRiderRdConnectionTimeout,
        () => frontendModel.Connected.Value
      )
    )
    {
      throw new Exception("Could not connect to Rider Frontend");
    }

    return frontendModel;
  }

  [NotNull]
  private static IjentSidecarModel CreateRdModel([NotNull] JetBrains.Collections.Viewable.IScheduler scheduler,
    Lifetime lifetime,
    int port)
  {
    var wire = new SocketWire.Client(lifetime, scheduler, port, "IjentSideCar");
    var protocol = new Protocol("IjentSideCar", new Serializers(), new Identities(IdKind.Client), scheduler, wire,
      lifetime);
    var frontendModel = new IjentSidecarModel(lifetime, protocol);
    return frontendModel;
  }
}
