// Example that plays the IDE's part for the sidecar program (part 074), as the IDE starts it:
// it listens on a loopback port, starts the sidecar with that port and its own pid, asks it for
// the file-version information and the assembly name of each file given on the command line,
// prints each answer, and ends the sidecar.
using System;
using System.Diagnostics;
using JetBrains.Collections.Viewable;
using JetBrains.Ijent.Sidecar.Models;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;

internal static class Program
{
  public static int Main(string[] files)
  {
    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "IDE");
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Server), scheduler, wire, lifetime);
    var model = new IjentSidecarModel(lifetime, protocol);

    var sidecarDll = typeof(IjentSidecarModel).Assembly.Location;
    using var sidecar = Process.Start("dotnet", new[] { sidecarDll, wire.Port.ToString(), Environment.ProcessId.ToString() });
    var started = Stopwatch.StartNew();
    while (!model.Connected.Value && started.Elapsed < TimeSpan.FromMinutes(1)) System.Threading.Thread.Sleep(50);
    if (!model.Connected.Value)
    {
      Console.Error.WriteLine("The sidecar did not connect");
      sidecar.Kill();
      return 1;
    }

    var getFileVersionInfo = (IRdCall<string, RdFileVersionInfo>)model.GetFileVersionInfo;
    var getAssemblyName = (IRdCall<string, RdAssemblyName>)model.GetAssemblyName;
    foreach (var file in files)
    {
      Console.WriteLine($"== {file}");
      Print("GetFileVersionInfo", () => getFileVersionInfo.Sync(file).PrintToString());
      Print("GetAssemblyName", () => getAssemblyName.Sync(file).PrintToString());
    }

    sidecar.Kill();
    sidecar.WaitForExit();
    return 0;
  }

  private static void Print(string call, Func<string> answer)
  {
    try
    {
      Console.WriteLine($"{call}: {answer()}");
    }
    catch (RdFault fault)
    {
      Console.WriteLine($"{call} failed: {fault.ReasonTypeFqn}: {fault.ReasonMessage}");
    }
  }
}
