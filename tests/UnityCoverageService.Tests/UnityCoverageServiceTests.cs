/*
 * Runs the coverage service as its own process with a config whose editor command runs
 * GameEditor.dll under dotnet, then connects to it as the IDE would. The service deletes its
 * config and writes a connection file whose comma-separated fields start with its pid and its
 * port. The test connects a client wire to that port and waits for SnapshotDone. It then checks
 * that the service exits and removes the connection file. A second test checks that a missing
 * config ends the service with an error.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.dotCover.UnityService.RdModel.Client;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using Xunit;

public class UnityCoverageServiceTests
{
  private static readonly string ourServiceDll = typeof(DotCoverUnityServiceModel).Assembly.Location;
  private static readonly string ourEditorDll = Path.Combine(AppContext.BaseDirectory, "GameEditor.dll");

  [Fact]
  public void ServiceHandsTheEditorsSnapshotToTheConnectedIdeAndCleansUp()
  {
    var connections = Directory.CreateTempSubdirectory("connections").FullName;
    var configFile = Path.GetTempFileName();
    File.WriteAllText(configFile, $"{{\"UnityPath\":\"dotnet\",\"UnityArgs\":\"{ourEditorDll} EditMode\",\"ConnectionsFolderPath\":\"{connections}\"," +
                                  "\"CoverageFilters\":{\"IncludeFilters\":[],\"ExcludeFilters\":[]},\"AttributeFilters\":{\"ExcludeFilters\":[]}}");
    using var service = Process.Start("dotnet", new[] { ourServiceDll, $"-ConfigFile={configFile}" })!;

    string connectionFile = null;
    // Polls up to 600 times at 50 ms, about 30 seconds, for the first file in the folder.
    for (var i = 0; i < 600 && connectionFile == null; i++, Thread.Sleep(50)) connectionFile = Directory.GetFiles(connections).FirstOrDefault();
    Assert.NotNull(connectionFile);
    Assert.False(File.Exists(configFile));
    Thread.Sleep(100);
    var fields = File.ReadAllText(connectionFile).Split(',');
    Assert.Equal(service.Id.ToString(), fields[0]);

    var snapshots = new BlockingCollection<string>();
    using var lifetime = Lifetime.Define();
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime.Lifetime, "IDE");
    var wire = new SocketWire.Client(lifetime.Lifetime, scheduler, int.Parse(fields[1]));
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime.Lifetime);
    // The model has to be built on the scheduler thread; each snapshot path it signals goes into a
    // blocking collection that the test thread takes from.
    scheduler.Queue(() => new DotCoverUnityServiceModel(lifetime.Lifetime, protocol).SnapshotDone.Advise(lifetime.Lifetime, snapshots.Add));

    Assert.True(snapshots.TryTake(out var snapshot, TimeSpan.FromSeconds(30)));
    Assert.True(File.Exists(snapshot));
    Assert.True(service.WaitForExit(30000));
    Assert.False(File.Exists(connectionFile));
  }

  [Fact]
  public void ServiceWithoutItsConfigFileEndsWithoutStartingTheEditor()
  {
    var psi = new ProcessStartInfo("dotnet", new[] { ourServiceDll, "-ConfigFile=/no/such/config.json" }) { RedirectStandardError = true, RedirectStandardOutput = true };
    using var service = Process.Start(psi)!;
    // Standard error is read asynchronously while standard output is drained, so neither
    // redirected pipe fills up and stalls the service.
    var errors = service.StandardError.ReadToEndAsync();
    service.StandardOutput.ReadToEnd();
    Assert.True(service.WaitForExit(30000));
    Assert.Contains("Config file not found: /no/such/config.json", errors.Result);
  }
}
