using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rider.Model.HotReloadAgentModel;

namespace LanraRio;

/// <summary>
/// The agent inside the debugged application. The debugger loads it into the application and
/// calls Create with the port the IDE listens on and the IDE's addresses; from then on the agent
/// runs on a thread of its own, passes the markup the IDE sends to the UI framework's provider,
/// and sends the provider's notifications back.
/// </summary>
public static class HotReloadAgent
{
  private const string Category = "HotReloadAgent";
  private static readonly object ourLock = new();
  private static LifetimeDefinition? ourLifetime;

  /// <summary>
  /// Returns at once, as it runs inside the debugger's evaluation; a second call while the agent
  /// runs is ignored.
  /// </summary>
  public static void Create(int port, string hostAddresses, IHotReloadProviderFactory providerFactory)
  {
    LifetimeDefinition definition;
    lock (ourLock)
    {
      if (ourLifetime != null)
      {
        Log("The agent is already running");
        return;
      }

      definition = ourLifetime = new LifetimeDefinition { Id = Category };
    }

    Log($"Starting the agent for port {port}, host addresses '{hostAddresses}'");
    var incompatibility = providerFactory.CheckCompatibility();
    var provider = incompatibility == null ? providerFactory.CreateProvider() : null;
    if (incompatibility != null)
      LogWarning("Hot reload is not available: " + incompatibility);

    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, Category);
    // Finding the IDE's address may take a while, so it is done on the agent's thread too.
    scheduler.Queue(() => Connect(definition, scheduler, ResolveEndPoint(port, hostAddresses), provider, incompatibility));
  }

  /// <summary>
  /// The assemblies the debugger loads into the application before the agent's own: the
  /// platform's lifetimes and protocol.
  /// </summary>
  public static IEnumerable<string> GetDependencyAssemblies() =>
    new[] { typeof(Lifetime).Assembly, typeof(Protocol).Assembly }.Distinct().Select(a => a.Location);

  private static void Connect(LifetimeDefinition definition, IScheduler scheduler, IPEndPoint endPoint, IHotReloadProvider? provider, string? incompatibility)
  {
    var lifetime = definition.Lifetime;
    Log($"Connecting to the IDE at {endPoint}");
    var wire = new SocketWire.Client(lifetime, scheduler, endPoint, Category);
    var protocol = new Protocol(Category, new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var model = new HotReloadAgentModel(lifetime, protocol);
    var sender = new ModelMessageSender(model, scheduler);

    model.Initialize.Advise(lifetime, _ =>
    {
      Log("Connected to the IDE");
      if (incompatibility != null)
        sender.Message(new RdHotReloadMessage(RdXamlHotReloadNotificationCode.Disabled, RdHotReloadMessageLevel.Warning, "Hot reload is disabled", incompatibility));
    });

    if (provider != null)
    {
      provider.Sender = sender;
      model.Preload.Advise(lifetime, snapshot => Run("preload", () => provider.PreloadContent(snapshot)));
      model.Reload.Advise(lifetime, request => Run("reload", () => provider.Reload(request)));
    }

    // Terminating from the agent's own thread would wait for the handler that terminates.
    model.Shutdown.Advise(lifetime, _ => Task.Run(() =>
    {
      Log("The IDE ended the session");
      definition.Terminate();
    }));
  }

  /// <summary>
  /// The IDE passes every address it has, as the application may run on another machine; the
  /// first that accepts a connection on the port is used, else the first one given.
  /// </summary>
  private static IPEndPoint ResolveEndPoint(int port, string hostAddresses)
  {
    var addresses = (hostAddresses ?? "")
      .Split([',', ';', ' '], StringSplitOptions.RemoveEmptyEntries)
      .Select(a => IPAddress.TryParse(a.Trim(), out var address) ? address : null)
      .Where(a => a != null)
      .Select(a => new IPEndPoint(a!, port))
      .ToArray();

    if (addresses.Length == 0)
      return new IPEndPoint(IPAddress.Loopback, port);
    if (addresses.Length == 1)
      return addresses[0];

    foreach (var address in addresses)
    {
      try
      {
        using var probe = new TcpClient(address.AddressFamily);
        if (probe.ConnectAsync(address.Address, port).Wait(TimeSpan.FromSeconds(1)))
          return address;
      }
      catch (Exception e) when (e is SocketException or AggregateException)
      {
        Log($"The IDE is not reachable at {address}: {e.GetBaseException().Message}");
      }
    }

    return addresses[0];
  }

  private static void Run(string what, Action action)
  {
    try
    {
      action();
    }
    catch (Exception e)
    {
      LogError($"Failed to {what}", e);
    }
  }

  public static void Log(string message) => Log("INFO", Category, message);

  public static void LogWarning(string message) => Log("WARNING", Category, message);

  public static void LogError(Exception exception) => Log("ERROR", Category, exception.Message, exception);

  public static void LogError(string message, Exception? exception = null) => Log("ERROR", Category, message, exception);

  /// <summary>
  /// Goes to the debugger's output, which is where the IDE shows it; nothing is written when no
  /// debugger listens.
  /// </summary>
  public static void Log(string level, string category, string message, Exception? exception = null)
  {
    var line = $"[{DateTime.Now:HH:mm:ss.fff}] {level} {category}: {message}";
    if (exception != null)
      line += Environment.NewLine + exception;
    Debugger.Log(0, category, line + Environment.NewLine);
  }

  /// <summary>
  /// Providers send from the UI thread; the model's signals are fired on the agent's thread.
  /// </summary>
  private sealed class ModelMessageSender(HotReloadAgentModel model, IScheduler scheduler) : IHotReloadMessageSender
  {
    public void Message(RdHotReloadMessage message) => scheduler.Queue(() => model.Message.Fire(message));
  }
}
