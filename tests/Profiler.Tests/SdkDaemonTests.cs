using System;
using System.Diagnostics;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util;
using JetBrains.Core;
using JetBrains.dotTrace.SdkDaemon;
using JetBrains.dotTrace.SdkDaemon.Protocol;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Xunit;

public class SdkDaemonTests
{
  // The daemon runs from its own build folder, as it ships: its host loads every assembly beside it,
  // and the test's folder holds the assemblies of other parts too.
  private static readonly string ourDaemonDll = System.IO.Path.Combine(
    System.IO.Path.GetDirectoryName(typeof(SdkDaemonAssemblyAnchor).Assembly.Location)!, "..", "..", "..", "..", "..",
    "062_JetBrainsdotTraceSdkDaemon", "bin", new System.IO.DirectoryInfo(AppContext.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar)).Parent!.Name, "net10.0",
    System.IO.Path.GetFileName(typeof(SdkDaemonAssemblyAnchor).Assembly.Location));

  // The daemon, started as the IDE starts it, connects to the IDE's port, refuses a call whose
  // confirmation stamp it cannot verify (its parent is not trusted, and there is no licence) with
  // the failure result the IDE shows, and ends cleanly when the IDE asks it to.
  [Fact]
  public void ConnectsRefusesUnverifiedCallsAndShutsDown()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var serializers = new ReflectionSerializersFacade();
    DotTraceSdkDaemonProtocolSerializers.RegisterSerializers(serializers.Serializers);
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", serializers.Serializers, new SequentialIdentities(IdKind.Server), scheduler, wire, lifetime);
    var model = serializers.InitBind(new DotTraceSdkDaemonModel(), lifetime, protocol);
    using var daemon = Process.Start(new ProcessStartInfo("dotnet", new[] { ourDaemonDll, $"--port={wire.Port}", $"--parent-pid={Environment.ProcessId}", "--idle-seconds=300" }) { RedirectStandardOutput = true })!;
    daemon.BeginOutputReadLine();
    try
    {
      Assert.True(SpinWait.SpinUntil(() => model.Connected.Value, TimeSpan.FromSeconds(60)), "the daemon did not connect");

      var filters = new DotTraceSdkFilterParams(null, null, null, null, null, null, null, null, null, null, null, null, null, null);
      var args = new DotTraceSdkTreeArgs("/tmp/app.dtt", "any-stamp", null, 1.0, null, 50, "all", "text", filters);
      var result = ((IRdCall<SnapshotCallArgs<DotTraceSdkTreeArgs>, DotTraceSdkResult>)model.GetCallTree)
        .Sync(new SnapshotCallArgs<DotTraceSdkTreeArgs>(args, InterProcessHandle.Invalid), new RpcTimeouts(TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30)));
      Assert.False(result.Success);
      Assert.Equal("", result.Output);
      Assert.Equal("getCallTree rejected: confirmationStamp verification failed", result.Error);

      scheduler.Queue(() => model.RequestShutdown.Fire(Unit.Instance));
      Assert.True(daemon.WaitForExit(30000), "the daemon did not shut down");
      Assert.Equal(0, daemon.ExitCode);
    }
    finally
    {
      if (!daemon.HasExited) daemon.Kill();
    }
  }

  // Without a positive port the daemon stops at once with the failure exit code and says why.
  [Fact]
  public void StopsWithFailureWithoutAPort()
  {
    using var daemon = Process.Start(new ProcessStartInfo("dotnet", new[] { ourDaemonDll, "--port=0", $"--parent-pid={Environment.ProcessId}" }) { RedirectStandardOutput = true })!;
    var output = daemon.StandardOutput.ReadToEnd();
    Assert.True(daemon.WaitForExit(60000));
    Assert.Equal(ExitCode.Failure, daemon.ExitCode);
    Assert.Contains("requires --port=<int> argument with a positive port number", output);
  }
}
