using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.DebuggerHostToWorker;
using JetBrains.Rider.Model.debuggerHelper;
using Xunit;

public class DebuggerTests
{
  // The test plays a debugger worker (a process of the product that is not here): it connects to
  // the port where the backend's debugger host waits for workers, reports a module that the
  // debugged process loaded with the symbols it loaded for it, and asks for the module's symbols.
  // The session reaches the sessions manager, which registers the module's assembly and answers with
  // the symbols that the worker reported; a module the worker never reported has no assembly.
  [Fact]
  public void ASessionOfAConnectedWorkerFindsTheSymbolsOfItsModules()
  {
    var assembly = typeof(DebuggerTests).Assembly;
    var mvid = assembly.ManifestModule.ModuleVersionId;
    var symbols = Path.Combine(Directory.CreateTempSubdirectory("symbols").FullName, "Backend.Tests.pdb");
    File.Copy(Path.ChangeExtension(assembly.Location, ".pdb"), symbols);
    var (found, unknown) = WithWorker((model, scheduler) =>
    {
      scheduler.Queue(() =>
      {
        model.Modules["Backend.Tests"] = new ModuleInfo(assembly.FullName!, assembly.Location, mvid);
        model.Symbols["Backend.Tests"] = new ModuleSymbols(mvid, symbols);
      });
      var loadSymbols = (IRdCall<LoadSymbolsArg, LoadSymbolsResult>)model.LoadSymbolsForModule;
      LoadSymbolsResult result = null;
      Assert.True(SpinWait.SpinUntil(() => (result = Answer(() => loadSymbols.Sync(new LoadSymbolsArg(mvid)))) is LoadSymbolsSuccess,
        TimeSpan.FromSeconds(30)), "the backend did not answer the worker: " + result);
      return (result, loadSymbols.Sync(new LoadSymbolsArg(Guid.NewGuid())));
    });
    Assert.Equal(symbols, ((LoadSymbolsSuccess)found).PdbPath);
    Assert.Equal(LoadSymbolsFailureReason.AssemblyNotFound, ((LoadSymbolsFailure)unknown).Reason);
  }

  // Two debugger sessions, one after the other, load the same assembly file: the file is in the
  // project model since the first, and the assembly's location is found by its name again while the
  // second session runs (the backend composed in this process, waiting for workers).
  [Fact]
  public void ALaterSessionFindsTheLocationOfAnAssemblyThatAnEarlierOneLoaded()
  {
    var assembly = typeof(DebuggerTests).Assembly;
    var port = FreePort();
    using var definition = Lifetime.Define();
    var (container, _) = Program.ComposeShell(definition.Lifetime, new[] { "/Port=1", "/DebuggerWorkerPort=" + port });
    var solution = container.GetComponent<JetBrains.ProjectModel.SolutionsManager>().OpenSolution(
      JetBrains.Util.VirtualFileSystemPath.Parse(Directory.CreateTempSubdirectory("solution").FullName, JetBrains.Util.InteractionContext.Local));
    var manager = solution.GetComponent<JetBrains.Rider.Backend.Features.Debugger.RiderDebuggedProcessInfoManager>();
    var found = new System.Collections.Generic.List<JetBrains.Util.FileSystemPath>();
    for (var session = 0; session < 2; session++)
    {
      var worker = Lifetime.Define(definition.Lifetime);
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(worker.Lifetime, "Test worker");
      var protocol = new Protocol("Test worker", new Serializers(), new Identities(IdKind.Client), scheduler,
        new SocketWire.Client(worker.Lifetime, scheduler, port, "Test worker"), worker.Lifetime);
      var model = new DebuggerWorkerToHostModel(worker.Lifetime, protocol);
      scheduler.Queue(() => model.Modules["Backend.Tests"] = new ModuleInfo(assembly.FullName!, assembly.Location, assembly.ManifestModule.ModuleVersionId));
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => manager.TryGetAssemblyLocation("Backend.Tests") == null, TimeSpan.FromSeconds(30));
      found.Add(manager.TryGetAssemblyLocation("Backend.Tests"));
      worker.Terminate();
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => manager.TryGetAssemblyLocation("Backend.Tests") != null, TimeSpan.FromSeconds(30));
    }
    Assert.All(found, location => Assert.Equal(assembly.Location, location?.FullPath));
  }

  // A module's symbols name a source file by URL (source link): the worker asks the backend for it,
  // which fetches it to a local file when its checksum is the symbols' one, and refuses it otherwise.
  // The server asks for credentials, which the backend asks of the IDE's password safe.
  [Fact]
  public void FetchesTheSourceFileThatTheSymbolsNameByUrl()
  {
    var port = FreePort();
    var content = Encoding.UTF8.GetBytes("class A {}");
    var authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:token"));
    using var server = new HttpListener();
    server.Prefixes.Add($"http://127.0.0.1:{port}/");
    server.Start();
    _ = Task.Run(async () =>
    {
      while (server.IsListening)
      {
        var context = await server.GetContextAsync();
        if (context.Request.Headers["Authorization"] == authorization) await context.Response.OutputStream.WriteAsync(content);
        else context.Response.StatusCode = 401;
        context.Response.Close();
      }
    });
    var sha256 = new Guid("8829d00f-11b8-4213-878b-770e8597ac16");
    var url = $"http://127.0.0.1:{port}/src/A.cs";
    var (resolved, refused) = WithWorker((model, _) =>
    {
      var resolveUrl = (IRdCall<ResolveUrlArg, ResolveUrlResult>)model.ResolveUrl;
      ResolveUrlResult result = null;
      Assert.True(SpinWait.SpinUntil(() => (result = Answer(() => resolveUrl.Sync(new ResolveUrlArg(sha256, SHA256.HashData(content), url, null)))) != null,
        TimeSpan.FromSeconds(30)), "the backend did not fetch the source");
      return (result, resolveUrl.Sync(new ResolveUrlArg(sha256, new byte[32], url, null)));
    }, shell => ((IRdEndpoint<CredentialsKey, CredentialsValue>)shell.GetCredentials).SetSync(key =>
      key.ServiceName == "Symbols_SourceLink" ? new CredentialsValue("user", new RdSecureString("token")) : null));
    Assert.Equal("class A {}", File.ReadAllText(resolved.LocalPath));
    Assert.Null(refused);
  }

  // A server of source files that takes none of the credentials the IDE has: the fetch is refused
  // and the IDE shows the notification of it, with the link to the file, the way to the symbols'
  // options and the sign-in, which signs in to the server with the credentials the IDE has then.
  [Fact]
  public void ARefusedSourceLinkFetchTellsTheUserAndOffersTheSignIn()
  {
    var port = FreePort();
    var authorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:token"));
    var signedIn = 0;
    using var server = new HttpListener();
    server.Prefixes.Add($"http://127.0.0.1:{port}/");
    server.Start();
    _ = Task.Run(async () =>
    {
      while (server.IsListening)
      {
        var context = await server.GetContextAsync();
        if (context.Request.Headers["Authorization"] == authorization) Interlocked.Increment(ref signedIn);
        else context.Response.StatusCode = 401;
        context.Response.Close();
      }
    });
    var url = $"http://127.0.0.1:{port}/src/A.cs";
    var credentials = false;
    NotificationPopupModel shown = null;
    NotificationPopupResultModel answer = null;
    RdShellModel ide = null;
    WithWorker((model, _) =>
    {
      var resolveUrl = (IRdCall<ResolveUrlArg, ResolveUrlResult>)model.ResolveUrl;
      Assert.True(SpinWait.SpinUntil(() => Answer(() => resolveUrl.Sync(new ResolveUrlArg(Guid.Empty, Array.Empty<byte>(), url, null))) == null && Volatile.Read(ref shown) != null,
        TimeSpan.FromSeconds(30)), "the IDE was not told of the refused fetch");
      Volatile.Write(ref credentials, true);
      ide.Proto.Scheduler.Queue(() => answer.OnAdditionalAction.Fire(0));
      return SpinWait.SpinUntil(() => Volatile.Read(ref signedIn) > 0, TimeSpan.FromSeconds(30));
    }, shell =>
    {
      ide = shell;
      ((IRdEndpoint<CredentialsKey, CredentialsValue>)shell.GetCredentials).SetSync(_ => Volatile.Read(ref credentials) ? new CredentialsValue("user", new RdSecureString("token")) : null);
      ((IRdEndpoint<NotificationPopupModel, NotificationPopupResultModel>)shell.ShowNotificationPopup).SetSync(popup =>
      {
        answer = new NotificationPopupResultModel();
        Volatile.Write(ref shown, popup);
        return answer;
      });
    });
    Assert.Contains($"<a href=''>127.0.0.1/.../A.cs</a>. Unauthorized (401)", shown.Body);
    Assert.Equal(JetBrains.Rider.Backend.Features.Debugger.SymbolServersOptionPageConverter.FrontendPageId, shown.OpenSettings.Id);
    Assert.Equal(1, Volatile.Read(ref signedIn));
  }

  // The debugger of a container asks what a project's assembly is built for: its platform target
  // and its runtime, from the project's evaluation.
  [Fact]
  public void TellsTheDebuggerOfAContainerWhatAProjectBuilds()
  {
    var folder = Directory.CreateTempSubdirectory("solution").FullName;
    File.WriteAllText(Path.Combine(folder, "App.csproj"),
      "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework><PlatformTarget>x64</PlatformTarget></PropertyGroup></Project>");
    var (assembly, tfm) = BackendTests.WithOpenSolution(folder, (solution, scheduler) =>
    {
      var view = solution.GetProjectModelView().Items;
      SpinWait.SpinUntil(() => scheduler.OnIde(() => view.Count) == 2, TimeSpan.FromSeconds(30));
      var host = solution.GetDebuggerDockerHelperHost();
      var project = new DotnetProjectProperties("App", null);
      return (((IRdCall<DotnetProjectProperties, DotnetAssemblyInfo>)host.GetDotnetAssemblyInfo).Sync(project),
        ((IRdCall<DotnetProjectProperties, TfmInfo>)host.GetTfm).Sync(project));
    });
    Assert.Equal(new DotnetAssemblyInfo(AssemblyPEPlatform.X64, FullFrameworkOrCoreClr.Core), assembly);
    Assert.Equal(new TfmInfo("net10.0", true), tfm);
  }

  // The IDE asks what a memory dump holds before it debugs it: the dump host reads the dump's
  // architecture and runtimes. The dump is one of this test's own process.
  [Fact]
  public void TellsTheIdeTheRuntimesOfAMemoryDump()
  {
    var dump = Path.Combine(Directory.CreateTempSubdirectory("dump").FullName, "self.dmp");
    var createdump = System.Diagnostics.Process.Start(Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "createdump"),
      new[] { "--normal", "-f", dump, Environment.ProcessId.ToString() })!;
    createdump.WaitForExit();
    try
    {
      var info = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (shell, _, scheduler) =>
      {
        using var definition = Lifetime.Define();
        DumpDebuggerHostModel host = null;
        scheduler.Queue(() => host = new DumpDebuggerHostModel(definition.Lifetime, shell.Proto));
        Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => host != null && host.IsReady.Maybe.HasValue && host.IsReady.Value), TimeSpan.FromSeconds(30)), "the dump host is not ready");
        return ((IRdCall<RdPath, GetDumpInfoResult>)host.GetDebugInfo).Sync(new RdPath(dump));
      });
      var clr = Assert.Single(info.Clrs);
      Assert.Equal(DumpClrFlavor.Core, clr.Flavor);
      Assert.EndsWith("libcoreclr.so", clr.ModuleName);
    }
    finally
    {
      File.Delete(dump);
    }
  }

  // The IDE starts a .NET process held at its start until the backend's diagnostics server has it,
  // attaches, and lets it run: the process (the SDK's own command, here) connects to the server
  // whose address the IDE gave it, and runs to its end once resumed.
  [Fact]
  public void HoldsAProcessAtItsStartUntilTheIdeResumesIt()
  {
    var (connected, process) = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, _) =>
    {
      var model = solution.GetDebuggerAutoAttachModel();
      var server = ((IRdCall<JetBrains.Core.Unit, string>)model.CreateServer).Sync(JetBrains.Core.Unit.Instance);
      var sdk = Directory.GetDirectories(Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location)!, "../../../sdk"))[0];
      var start = new System.Diagnostics.ProcessStartInfo("dotnet", new[] { Path.Combine(sdk, "dotnet.dll"), "--version" }) { RedirectStandardOutput = true };
      start.Environment["DOTNET_DiagnosticPorts"] = server + ",suspend";
      var started = System.Diagnostics.Process.Start(start)!;
      var isConnected = ((IRdCall<string, bool>)model.AwaitNewProcessConnection).Sync(server, new RpcTimeouts(TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30)));
      var heldAtStart = !started.HasExited;
      ((IRdCall<string, JetBrains.Core.Unit>)model.ResumeCurrentProcess).Sync(server);
      model.DisposeServer.Fire(server);
      return (isConnected && heldAtStart, started);
    });
    Assert.True(connected, "the process did not connect and wait");
    Assert.True(process.WaitForExit(30_000), "the process was not resumed");
    Assert.Equal(0, process.ExitCode);
  }

  // Opens a solution with the backend waiting for workers, and connects to it as a worker; the IDE
  // answers the backend as the action given says.
  // The shell's symbols cache keeps the pdb found for an assembly under the pdb's own identity, the
  // guid of the assembly's debug directory and, for a portable pdb, no age: asked for that signature
  // it gives the pdb back, and nothing for another.
  [Fact]
  public void TheSymbolsCacheFindsARecordedPdbByItsSignature()
  {
    using var definition = Lifetime.Define();
    var (container, _) = Program.ComposeShell(definition.Lifetime, new[] { "/Port=1" });
    var cache = container.GetComponent<JetBrains.Rider.Backend.Features.Debugger.IDebuggerSymbolsCache>();
    var assembly = JetBrains.Util.FileSystemPath.Parse(typeof(DebuggerTests).Assembly.Location);
    var pdb = JetBrains.Util.FileSystemPath.Parse(Path.ChangeExtension(assembly.FullPath, ".pdb"));
    using var reader = new System.Reflection.PortableExecutable.PEReader(File.OpenRead(assembly.FullPath));
    var codeView = reader.ReadCodeViewDebugDirectoryData(System.Linq.Enumerable.First(reader.ReadDebugDirectory(),
      entry => entry.Type == System.Reflection.PortableExecutable.DebugDirectoryEntryType.CodeView));
    cache.Add(assembly, pdb);
    Assert.Equal(pdb, cache.GetPathToPdb(assembly, codeView.Guid.ToString("N").ToUpperInvariant() + "FFFFFFFF"));
    Assert.Null(cache.GetPathToPdb(assembly, Guid.NewGuid().ToString("N").ToUpperInvariant() + "FFFFFFFF"));
  }

  // The symbol servers that the user lists in the settings, each marked on or off by its first
  // character, are the sources that the shell's symbols provider asks; those turned off are not.
  [Fact]
  public void TheSymbolsProviderAsksTheServersTurnedOnInTheSettings()
  {
    using var definition = Lifetime.Define();
    var (container, _) = Program.ComposeShell(definition.Lifetime, new[] { "/Port=1" });
    var settings = container.GetComponent<JetBrains.Application.Settings.ISettingsStore>().BindToContextTransient(JetBrains.Application.Settings.ContextRange.ApplicationWide);
    var servers = JetBrains.Rider.Backend.Features.Debugger.Settings.RiderSymbolServersSettingsKey.ServerListValueExpression;
    var before = settings.GetValue(servers);
    try
    {
      settings.SetValue(servers, "1http://localhost:1/symbols|0http://localhost:2/symbols|");
      var provider = container.GetComponent<JetBrains.Rider.Backend.Features.Debugger.RiderSymbolsProvider>();
      Assert.Equal(new[] { "http://localhost:1/symbols" }, System.Linq.Enumerable.Select(provider.SymbolsSources, source => source.Url));
    }
    finally
    {
      settings.SetValue(servers, before);
    }
  }

  // The IDE's options dialog opens the symbols page: the backend's options host sends the page's
  // symbols model, and the server list that the IDE edits there is the setting that the symbols
  // provider reads.
  [Fact]
  public void TheSymbolsPageOfTheOptionsDialogEditsTheSymbolServersSetting()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    SettingsViewModel model = null;
    scheduler.Queue(() => model = new SettingsViewModel(lifetime, protocol));
    var (_, container, _) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    var settings = container.GetComponent<JetBrains.Application.Settings.ISettingsStore>().BindToContextTransient(JetBrains.Application.Settings.ContextRange.ApplicationWide);
    var servers = JetBrains.Rider.Backend.Features.Debugger.Settings.RiderSymbolServersSettingsKey.ServerListValueExpression;
    var before = settings.GetValue(servers);
    try
    {
      OptionsPageInfo body = null;
      scheduler.Queue(() =>
      {
        var dialog = new OptionsDialog(null);
        model.OptionsDialog.Value = dialog;
        var page = new LoadedOptionsPage();
        page.Body.Advise(lifetime, value => body = value);
        dialog.LoadedPages[new PageId("SymbolServersOptionPage")] = page;
      });
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => body == null, TimeSpan.FromSeconds(30));
      var content = Assert.IsType<SymbolServersPage>(body.Content);
      scheduler.Queue(() => content.ServerList.Value = "1http://localhost:1/symbols|");
      JetBrains.Threading.JetDispatcher.RunOrSleep(() => settings.GetValue(servers) != "1http://localhost:1/symbols|", TimeSpan.FromSeconds(30));
      Assert.Equal("1http://localhost:1/symbols|", settings.GetValue(servers));
    }
    finally
    {
      settings.SetValue(servers, before);
    }
  }

  // The IDE's debugger session pauses: the debugger's context actions host sees the paused context
  // that the IDE's sessions model holds for the selected session, and its smart step into, asked
  // from the editor, reaches the IDE's debugger over the context actions' model.
  [Fact]
  public void TheContextActionsHostAsksThePausedSessionOfTheIdeToStepInto()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    var protocol = new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime);
    var solutionModel = new SolutionModel(lifetime, protocol);
    Solution ideSolution = null;
    solutionModel.Solutions.View(lifetime, (_, _, solution) => ideSolution = solution);
    var (_, _, solution) = BackendTests.OpenInProcess(lifetime, Directory.CreateTempSubdirectory("solution").FullName, wire.Port);
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => ideSolution == null, TimeSpan.FromSeconds(30));
    var host = solution.GetComponent<JetBrains.Rider.Backend.Features.Debugger.Actions.RiderDebuggerContextActionsHost>();
    Assert.Null(host.GetDebugSessionInfo());

    var paused = new DebugPausedContextInfoProxy(false, true, new SourcePositionInfo("/src/A.cs", 2, 10), new RdTextRange(0, 20));
    var steps = 0;
    scheduler.Queue(() =>
    {
      ideSolution.GetDebugContextActionsHostModel().SmartStepInto.Advise(lifetime, _ => Interlocked.Increment(ref steps));
      var sessions = ideSolution.GetDebuggerSessionsModel();
      var session = new DebugPausedContextInfo();
      sessions.ActiveSessions[7] = session;
      session.PausedContextInfo.Value = paused;
      sessions.ActiveSessionId.Value = 7;
    });
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => host.GetDebugSessionInfo() == null, TimeSpan.FromSeconds(30));
    Assert.Equal(paused, host.GetDebugSessionInfo());
    host.SmartStepInto();
    JetBrains.Threading.JetDispatcher.RunOrSleep(() => Volatile.Read(ref steps) == 0, TimeSpan.FromSeconds(30));
    Assert.Equal(1, Volatile.Read(ref steps));
  }

  // The IDE's debugger asks the backend's code model about the code: a type to navigate to, by its
  // CLR name, that no module of the solution declares is not navigated to, and an expression's
  // sandbox document that the backend never made has no extra information.
  [Fact]
  public void TheDebuggersQuestionsAboutTheCodeReachTheCodeModel()
  {
    var (navigated, extraInfo) = BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (solution, _) =>
    {
      var model = solution.GetPsiDebuggerHostModel();
      return (((IRdCall<TryNavigateToTypeArg, bool>)model.TryNavigateToType).Sync(new TryNavigateToTypeArg("Nowhere.NoSuchType"), new RpcTimeouts(TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30))),
        ((IRdCall<GetExtraInfoArg, ExtraInfo>)model.GetExtraInfo).Sync(new GetExtraInfoArg(new RdFileDocumentId("/nowhere/A.cs"))));
    });
    Assert.False(navigated);
    Assert.Null(extraInfo);
  }

  private static T WithWorker<T>(Func<DebuggerWorkerToHostModel, IScheduler, T> worker, Action<RdShellModel> ide = null)
  {
    var port = FreePort();
    return BackendTests.WithOpenSolution(Directory.CreateTempSubdirectory("solution").FullName, (shell, _, _) =>
    {
      ide?.Invoke(shell);
      using var definition = Lifetime.Define();
      var scheduler = SingleThreadScheduler.RunOnSeparateThread(definition.Lifetime, "Test worker");
      var wire = new SocketWire.Client(definition.Lifetime, scheduler, port, "Test worker");
      var protocol = new Protocol("Test worker", new Serializers(), new Identities(IdKind.Client), scheduler, wire, definition.Lifetime);
      return worker(new DebuggerWorkerToHostModel(definition.Lifetime, protocol), scheduler);
    }, "/DebuggerWorkerPort=" + port);
  }

  // The answer of a call, or null while the backend has not registered the session yet.
  private static TResult Answer<TResult>(Func<TResult> call) where TResult : class
  {
    try { return call(); }
    catch (Exception) { Thread.Sleep(200); return null; }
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
