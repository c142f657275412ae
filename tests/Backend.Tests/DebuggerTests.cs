using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model.DebuggerHostToWorker;
using Xunit;

public class DebuggerTests
{
  // The test plays a debugger worker (a process of the product that is not here): it connects to
  // the port where the backend's debugger host waits for workers, reports a module that the
  // debugged process loaded, and asks for the module's symbols. The session reaches the sessions
  // manager, which registers the module's assembly and answers with the symbols file that the
  // assembly names; a module the worker never reported has no assembly.
  [Fact]
  public void ASessionOfAConnectedWorkerFindsTheSymbolsOfItsModules()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    var port = FreePort();
    var assembly = typeof(DebuggerTests).Assembly;
    var (found, unknown) = BackendTests.WithOpenSolution(folder, (_, _) =>
    {
      using var definition = Lifetime.Define();
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(definition.Lifetime, "Test worker");
      var wire = new SocketWire.Client(definition.Lifetime, scheduler, port, "Test worker");
      var protocol = new Protocol("Test worker", new Serializers(), new Identities(IdKind.Client), scheduler, wire, definition.Lifetime);
      var model = new DebuggerWorkerToHostModel(definition.Lifetime, protocol);
      var mvid = assembly.ManifestModule.ModuleVersionId;
      scheduler.Queue(() => model.Modules["Backend.Tests"] = new ModuleInfo(assembly.FullName!, assembly.Location, mvid));
      var loadSymbols = (IRdCall<LoadSymbolsArg, LoadSymbolsResult>)model.LoadSymbolsForModule;
      LoadSymbolsResult result = null;
      Assert.True(SpinWait.SpinUntil(() =>
      {
        try { result = loadSymbols.Sync(new LoadSymbolsArg(mvid)); }
        catch (Exception) { Thread.Sleep(200); }
        return result is LoadSymbolsSuccess;
      }, TimeSpan.FromSeconds(30)), "the backend did not answer the worker: " + result);
      return (result, loadSymbols.Sync(new LoadSymbolsArg(Guid.NewGuid())));
    }, "/DebuggerWorkerPort=" + port);
    var pdb = ((LoadSymbolsSuccess)found).PdbPath;
    Assert.Equal("Backend.Tests.pdb", Path.GetFileName(pdb));
    Assert.True(File.Exists(pdb));
    Assert.Equal(LoadSymbolsFailureReason.AssemblyNotFound, ((LoadSymbolsFailure)unknown).Reason);
  }

  private static int FreePort()
  {
    var listener = new TcpListener(IPAddress.Loopback, 0);
    listener.Start();
    var port = ((IPEndPoint)listener.LocalEndpoint).Port;
    listener.Stop();
    return port;
  }
}
