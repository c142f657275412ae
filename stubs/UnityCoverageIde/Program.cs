// Example that plays the IDE plug-in's part (part 008) for the coverage service (part 058), as the
// plug-in starts it: it writes the service's config file (the game editor's executable and
// arguments from its own command line, a folder for connection files, no filters), starts the
// service with `-ConfigFile=<file>`, waits for the connection file that the service writes under
// the editor's process id, connects to the port written there with the client side of the
// service's model, and prints each snapshot, log and alert the service sends. When the editor
// ends, the service ends; an editor still running after a minute is ended.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.dotCover.UnityService.RdModel.Client;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using Newtonsoft.Json;

internal static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length == 0)
    {
      Console.Error.WriteLine("Usage: UnityCoverageIde <editor executable> [editor arguments...]");
      return 2;
    }
    var connections = Directory.CreateTempSubdirectory("ServiceConnections").FullName;
    var configFile = Path.GetTempFileName();
    using (var writer = new JsonTextWriter(new StreamWriter(configFile)))
      new JsonSerializer().Serialize(writer, new
      {
        UnityPath = args[0],
        UnityArgs = string.Join(" ", args.Skip(1).Select(a => a.Contains(' ') ? $"\"{a}\"" : a)),
        ConnectionsFolderPath = connections,
        CoverageFilters = new { IncludeFilters = new object[0], ExcludeFilters = new object[0] },
        AttributeFilters = new { ExcludeFilters = new object[0] }
      });

    var serviceDll = typeof(DotCoverUnityServiceModel).Assembly.Location;
    using var service = Process.Start("dotnet", new[] { serviceDll, $"-ConfigFile={configFile}" });
    var started = Stopwatch.StartNew();
    string connectionFile;
    while ((connectionFile = Directory.GetFiles(connections).FirstOrDefault()) == null && !service.HasExited && started.Elapsed < TimeSpan.FromMinutes(1))
      Thread.Sleep(50);
    if (connectionFile == null)
    {
      Console.Error.WriteLine("The service wrote no connection file");
      return 1;
    }
    Thread.Sleep(100);
    var fields = File.ReadAllText(connectionFile).Split(',');
    var editorPid = int.Parse(Path.GetFileName(connectionFile));
    Console.WriteLine($"Connection file of editor {editorPid}: service process {fields[0]}, port {fields[1]}");

    using var lifetimeDefinition = Lifetime.Define();
    var lifetime = lifetimeDefinition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    var wire = new SocketWire.Client(lifetime, scheduler, int.Parse(fields[1]), "Unity Coverage Service Client");
    var protocol = new Protocol("DotCoverUnityServiceClient", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    DotCoverUnityServiceModel model = null;
    scheduler.Queue(() =>
    {
      model = new DotCoverUnityServiceModel(lifetime, protocol);
      model.Connected.AdviseUntil(lifetime, connected =>
      {
        if (connected) Console.WriteLine("Connected to the service");
        return connected;
      });
      model.SnapshotDone.Advise(lifetime, file => Console.WriteLine($"SnapshotDone: {file} ({new FileInfo(file).Length} bytes)"));
      model.LogDone.Advise(lifetime, file => Console.WriteLine($"LogDone: {file}{Environment.NewLine}{File.ReadAllText(file).TrimEnd()}"));
      model.Alert.Advise(lifetime, alert => Console.WriteLine($"Alert ({alert.Severity}): {alert.Message}"));
    });

    if (!service.WaitForExit(TimeSpan.FromMinutes(1)))
    {
      Console.WriteLine($"Ending editor {editorPid}");
      Process.GetProcessById(editorPid).Kill();
      service.WaitForExit();
    }
    Console.WriteLine($"Service exited with code {service.ExitCode}; connection file left: {File.Exists(connectionFile)}, config file left: {File.Exists(configFile)}");
    return 0;
  }
}
