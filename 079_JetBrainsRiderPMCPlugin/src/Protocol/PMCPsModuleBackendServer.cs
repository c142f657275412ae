/*
 * Runs an Rd protocol server on a loopback port and sets up a fresh backend model for each client
 * that connects. Start picks a free port and starts a dispatcher thread. On that thread,
 * ProtocolFactory accepts clients one after another and publishes each live protocol in its
 * Connected set. For every protocol, a model with a new session id is built and the injected
 * initializers are queued on the dispatcher. The mode-aware initializers wait for the client's
 * first PmcMode.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using static JetBrains.Rd.Impl.SocketWire;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Util;
using JetBrains.Util.Logging;
using IScheduler = JetBrains.Collections.Viewable.IScheduler;

namespace JetBrains.Rider.PMC.Plugin.Protocol
{
  // MelbeTra disable once InconsistentNaming
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class PMCPsModuleBackendServer
  {
    private readonly Lifetime _lifetime;
    private readonly ILogger _logger;
    private readonly IEnumerable<IPSModelInitializer> _modelInitializers;
    private readonly IEnumerable<IModeAwarePSModelInitializer> _modeAwareModelInitializers;

    /// <summary>
    /// Static, so session ids keep rising across every server instance in the process; the first
    /// connection gets 1.
    /// </summary>
    private static int _serverCounter;

    private class ProtocolFactory
    {
      public readonly IViewableSet<Rd.Impl.Protocol> Connected = new ViewableSet<Rd.Impl.Protocol>();

      public ProtocolFactory(Lifetime lifetime, Func<WireParameters> wireParametersFactory, [CanBeNull] IPEndPoint endpoint = null)
      {
        var serverSocket = Server.CreateServerSocket(endpoint);

        // A child lifetime of the factory's lifetime; ending either one closes the listening
        // socket.
        var serverSocketLifetimeDef = new LifetimeDefinition(lifetime);
        serverSocketLifetimeDef.Lifetime.OnTermination(() => Base.CloseSocket(serverSocket));

        Listen();

        // Accepts the next client only while the lifetime is alive. Listen is called again after
        // each connection, so one Server object is created per client on the shared socket.
        void Listen()
        {
          lifetime.TryExecute(OnConnect);
        }

        void OnConnect()
        {
          // In Start, every call yields the same dispatcher scheduler and the id
          // "PMCBackendServer".
          var (scheduler, wireString) = wireParametersFactory();
          var server = new Server(lifetime, scheduler, serverSocket, wireString);
          var proto = new Rd.Impl.Protocol(server.Id + "-Protocol",
              new Serializers(),
              new Identities(IdKind.Server),
              scheduler,
              server,
              lifetime);     
          
          lifetime.OnTermination(() => serverSocketLifetimeDef.Terminate());
          // lt lasts while this client stays connected. AddLifetimed removes the protocol when lt
          // ends, which also ends the connection lifetime seen by View subscribers.
          server.Connected.WhenTrue(lifetime, lt =>
          {
            Connected.AddLifetimed(lt, proto);
            Listen();
          });
        }
      }
    }

    public PMCPsModuleBackendServer(
        IEnumerable<IPSModelInitializer> modelInitializers,
        IEnumerable<IModeAwarePSModelInitializer> modeAwareModelInitializers,
        Lifetime lifetime
    )
    {
      _modelInitializers = modelInitializers;
      _modeAwareModelInitializers = modeAwareModelInitializers;
      _lifetime = lifetime;
      // Must run after _lifetime is assigned, because ConfigureLogger ties the log listener to it.
      _logger = ConfigureLogger();
    }

    public int Start()
    {
      var port = FindFreePort();
      
      SingleThreadScheduler.RunOnSeparateThread(_lifetime, "PMCDispatcherThread", scheduler =>
      {
        _logger.Info($"Starting the Rd server factory on port {port}...");

        // View invokes the callback once per connected protocol, with a lifetime bounded by that
        // connection, so models and their subscriptions are torn down per client.
        new ProtocolFactory(_lifetime, () => new WireParameters(scheduler, "PMCBackendServer"), new IPEndPoint(IPAddress.Loopback, port)).Connected.View(_lifetime, (connectionLifetime, protocol) =>
        {
          var id = Interlocked.Increment(ref _serverCounter);
          var model = new RdPsModuleBackendModel(connectionLifetime, protocol);
          model.SessionId.SetValue(id);

          // Mode-aware setup is deferred until the client sends a non-null PmcMode, and it runs at
          // most once per connection.
          model.PmcMode.AdviseOnce_NotNull(connectionLifetime, mode =>
          {
            foreach (var user in _modeAwareModelInitializers)
              scheduler.Queue(() => user.SetupModel(model, mode, connectionLifetime, scheduler));
          });

          // Queued, not called directly, so SetupModel runs on the dispatcher thread in list
          // order.
          foreach (var user in _modelInitializers)
            scheduler.Queue(() => user.SetupModel(model, connectionLifetime, scheduler));
        });
      });

      return port;
    }

    /// <summary>
    /// Binding port 0 makes the OS choose a free port. The listener is stopped so that the Rd
    /// server can bind that port afterwards.
    /// </summary>
    private static int FindFreePort()
    {
      var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
      listener.Start();

      var port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();

      return port;
    }

    private ILogger ConfigureLogger()
    {
      // The doubled braces leave a literal {pcdate} in the path for the log listener to expand,
      // for example "backend-protocol.{pcdate}.log".
      Logger.AttachRootListener(_lifetime, new FileLogEventListener($"{Logger.LogFolderPath}/PackageManagerConsole/backend-protocol.{{pcdate}}.log"), LoggingLevel.VERBOSE);
      Log.DefaultFactory = JetBrains.Util.Logging.LogManager.Instance;
      return Logger.GetLogger<PMCPsModuleBackendServer>();
    }
  }
}
