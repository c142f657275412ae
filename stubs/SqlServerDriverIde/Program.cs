// Example that plays the IDE's part for the SQL Server driver backend: it listens on a loopback
// port, starts the backend with that port, waits until the backend publishes its driver, and asks
// the driver about the URL given on its command line: whether it accepts it, the properties it
// reads from it, and a connection. It prints the answers, or the error a call was answered with,
// and ends the backend with Terminate.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using JdbcDriver.Backend.Contracts.Models;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using SqlServerDriver.Backend;

internal static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length < 1)
    {
      Console.Error.WriteLine("Usage: SqlServerDriverIde <connection URL> [<property>=<value> ...]");
      return 1;
    }

    var properties = new List<RdConnectionProperty>();
    for (var i = 1; i < args.Length; i++)
    {
      var separator = args[i].IndexOf('=');
      properties.Add(new RdConnectionProperty(args[i][..Math.Max(separator, 0)], args[i][(separator + 1)..]));
    }
    var connectionInfo = new RdConnectionInfo(args[0], properties);

    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "IDE");
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    JdbcModel model = null;
    scheduler.Queue(() => model = new JdbcModel(lifetime, protocol));

    using var backend = Process.Start("dotnet", new[] { typeof(SqlServerDriverModule).Assembly.Location, wire.Port.ToString() })!;
    var started = Stopwatch.StartNew();
    while (model?.Driver.Value == null && !backend.HasExited && started.Elapsed < TimeSpan.FromMinutes(1)) System.Threading.Thread.Sleep(50);
    var driver = model?.Driver.Value;
    if (driver == null)
    {
      Console.Error.WriteLine("The backend did not publish its driver");
      if (!backend.HasExited) backend.Kill();
      return 1;
    }

    var timeouts = new RpcTimeouts(TimeSpan.FromSeconds(1), TimeSpan.FromMinutes(2));
    Ask("Accepts the URL", () => ((IRdCall<string, bool>)driver.AcceptsUrl).Sync(connectionInfo.Url, timeouts).ToString());
    Ask("Properties", () =>
    {
      var lines = new List<string>();
      foreach (var property in ((IRdCall<RdConnectionInfo, RdDriverPropertyInfo[]>)driver.GetPropertyInfo).Sync(connectionInfo, timeouts))
        lines.Add($"{Environment.NewLine}  {property.Name} = {property.Value}{(property.Required ? " (required)" : "")}");
      return string.Concat(lines);
    });
    Ask("Connection", () => ((IRdCall<RdConnectionInfo, RdConnectionInitialState>)driver.Connect).Sync(connectionInfo, timeouts).ToString());

    scheduler.Queue(() => ((ISignal<Unit>)model.Terminate).Fire(Unit.Instance));
    if (!backend.WaitForExit(60_000)) backend.Kill();
    Console.WriteLine($"The backend exited with code {(backend.HasExited ? backend.ExitCode.ToString() : "none: killed")}");
    return 0;
  }

  private static void Ask(string question, Func<string> call)
  {
    try
    {
      Console.WriteLine($"{question}: {call()}");
    }
    catch (RdFault fault)
    {
      Console.WriteLine($"{question}: refused with {fault.ReasonTypeFqn}: {fault.ReasonMessage}");
    }
  }
}
