// Stand-in for the vendor platform's debugger host, which starts a debugger worker (a process of the
// product that is not here) for each debugger session and hands the worker's model to the debugger's
// feature hosts. It starts no worker: a worker connects to the loopback port that the product's
// command line names (/DebuggerWorkerPort=N), and each connection is a session. Its model, bound to
// the worker's own protocol, goes to every IDebuggerFeatureHost, under a lifetime that ends when the
// worker disconnects or the solution closes; the next worker may connect then.
using System.Collections.Generic;
using System.Net;
using System.Threading;
using JetBrains.Application.Hosting;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model.DebuggerHostToWorker;
using JetBrains.Util;

namespace JetBrains.Debugger.Host
{
  [SolutionComponent]
  public class DebuggerWorkerHost
  {
    private readonly Lifetime myLifetime;
    private readonly IEnumerable<IDebuggerFeatureHost> myFeatureHosts;
    private readonly ILogger myLogger;
    private long myLastSessionId;

    public DebuggerWorkerHost(Lifetime lifetime, IProductCommandLine commandLine, IEnumerable<IDebuggerFeatureHost> featureHosts, ILogger logger)
    {
      myLifetime = lifetime;
      myFeatureHosts = featureHosts;
      myLogger = logger;
      if (!int.TryParse(commandLine.GetValue("DebuggerWorkerPort"), out var port)) return;
      var listener = SocketWire.Server.CreateServerSocket(new IPEndPoint(IPAddress.Loopback, port));
      lifetime.OnTermination(() => listener.Close());
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Debugger worker host");
      scheduler.Queue(() => AcceptSession(listener, scheduler));
    }

    private void AcceptSession(System.Net.Sockets.Socket listener, IScheduler scheduler)
    {
      if (!myLifetime.IsAlive) return;
      var session = myLifetime.CreateNested();
      var wire = new SocketWire.Server(session.Lifetime, scheduler, listener, "Debugger worker host");
      var protocol = new Protocol("Debugger worker host", new Serializers(), new Identities(IdKind.Server), scheduler, wire, session.Lifetime);
      var model = new DebuggerWorkerToHostModel(session.Lifetime, protocol);
      var sessionId = Interlocked.Increment(ref myLastSessionId);
      wire.Connected.WhenTrue(session.Lifetime, connection =>
      {
        myLogger.Info("Debugger worker connected: session {0}", sessionId);
        scheduler.Queue(() =>
        {
          foreach (var featureHost in myFeatureHosts)
            featureHost.RegisterDebuggerSession(session.Lifetime, sessionId, model);
        });
        connection.OnTermination(() =>
        {
          myLogger.Info("Debugger worker disconnected: session {0}", sessionId);
          scheduler.Queue(() =>
          {
            session.Terminate();
            AcceptSession(listener, scheduler);
          });
        });
      });
    }
  }
}
