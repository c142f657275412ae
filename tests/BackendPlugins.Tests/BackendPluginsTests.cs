using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Interaction;
using JetBrains.Collections.Viewable;
using JetBrains.Ijent;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Features.Xaml.Previewer.Host;
using JetBrains.MelbeTra.Plugins.Json.Psi;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.RiderFlow.BackendHost;
using JetBrains.Threading;
using JetBrains.Util;
using Xunit;

public class BackendPluginsTests
{
  private static readonly string[] PlugIns =
  {
    "JetBrains.Ijent", "JetBrains.MelbeTra.Plugins.Json.Rider", "JetBrains.Common.ProcessAttach", "JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Client",
    "JetBrains.Rider.Roslyn.Host", "JetBrains.RiderFlow.BackendHost"
  };

  // Composes the shell as the backend's host does, connected to the IDE's port.
  internal static (ComponentContainer container, ProductConfigurations configurations) ComposeShell(Lifetime lifetime, int port) =>
    Program.ComposeShell(lifetime, new[] { "/Port=" + port });

  private static (SocketWire.Server wire, Protocol protocol, IScheduler scheduler) Ide(Lifetime lifetime)
  {
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    return (wire, new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime), scheduler);
  }

  // The host's normal start turns on the zones that the backend's activators choose (the remote
  // environment's among them; the Windows-only ones only on Windows), and each shell and language
  // component of the plug-ins is created once; the game-engine plug-in's backend is a product of
  // its own, so its components are not.
  [Fact]
  public void CreatesTheShellComponentsOfThePlugIns()
  {
    using var definition = Lifetime.Define();
    var (wire, _, _) = Ide(definition.Lifetime);
    var (container, configurations) = ComposeShell(definition.Lifetime, wire.Port);

    Assert.True(configurations.IsActive(typeof(IIjentZone)));
    Assert.Equal(OperatingSystem.IsWindows(), configurations.IsActive(typeof(XamlPreviewerZone)));
    var components = configurations.Types.Where(t => PlugIns.Contains(t.Assembly.GetName().Name) &&
      (t.IsDefined(typeof(ShellComponentAttribute), false) || t.IsDefined(typeof(LanguageAttribute), false))).ToList();
    Assert.Equal(new[] { "JetBrains.Ijent", "JetBrains.MelbeTra.Plugins.Json.Rider", "JetBrains.Rider.Roslyn.Host", "JetBrains.RiderFlow.BackendHost" },
      components.Select(t => t.Assembly.GetName().Name).Distinct().OrderBy(n => n));
    foreach (var type in components.Where(t => t.Assembly != typeof(LogComponent).Assembly)) Assert.Single(container.GetComponents(type));
    Assert.Empty(container.GetComponents(typeof(LogComponent)));
  }

  // The remote-environment plug-in: the backend makes the context of a remote machine and reads
  // its file system through the IDE, which answers for the machine; the IDE lists the backend's
  // deployment resources for that machine.
  [Fact]
  public void ReachesARemoteMachineThroughTheIde()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (wire, protocol, scheduler) = Ide(lifetime);
    var remoteFiles = new Dictionary<string, RdFileSystemPathExistence> { ["/home/dev/app"] = RdFileSystemPathExistence.ExistingDirectory, ["/home/dev/app/Program.cs"] = RdFileSystemPathExistence.Existing };
    InteractionContextModel ide = null;
    scheduler.Queue(() =>
    {
      ide = new InteractionContextModel(lifetime, protocol);
      ide.GetContextInfo.SetSync(id => new RdContextInfo(id == "wsl" ? RdJetPlatform.Linux : RdJetPlatform.Unknown));
      ide.GetExists.SetSync(path => path.Value.Contains('\0')
        ? new RdVfsOperationFailure(new RdException(RdExceptionType.FileNotFound, "bad path"))
        : new RdGetExistsSuccess(remoteFiles.GetValueOrDefault(path.Value, RdFileSystemPathExistence.Missing)));
    });
    var (container, _) = ComposeShell(lifetime, wire.Port);
    Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => ide?.Connected.Value == true), TimeSpan.FromSeconds(30)), "the backend's model did not connect");

    var context = ((IInteractionContextCreator)container.GetComponent(typeof(IInteractionContextCreator))).Create("wsl");
    Assert.Equal(("wsl", false), (context.ContextId, context.IsWindowsContext));
    Assert.True(VirtualFileSystemPath.Parse("/home/dev/app/Program.cs", context).ExistsFile);
    Assert.True(VirtualFileSystemPath.Parse("/home/dev/app", context).ExistsDirectory);
    Assert.False(VirtualFileSystemPath.Parse("/home/dev/app/Missing.cs", context).ExistsFile);
    Assert.False(VirtualFileSystemPath.Parse("/home/dev/bad\0", context).ExistsFile);

    IRdTask<List<RdDeploymentResource>> resources = null;
    scheduler.Queue(() => resources = ide.GetDeploymentResources.Start(RdRuntimeId.LinuxGlibcX64));
    Assert.True(SpinWait.SpinUntil(() =>
    {
      JetDispatcher.PumpMessagesOnce();
      return resources?.Result.Value != null;
    }, TimeSpan.FromSeconds(30)), "the backend did not list its deployment resources");
    Assert.Equal(new[] { new RdDeploymentResource("ijent-sidecar", "Ijent Sidecar", null), new RdDeploymentResource("rider.msbuild", "Rider MSBuild Parts", null) },
      resources.Result.Value.Unwrap().OrderBy(r => r.Id));
  }

  // The remote-environment plug-in reads a remote process's output as one UTF-8 stream, so a
  // character that the IDE sends split over two chunks comes out whole.
  [Fact]
  public void DecodesRemoteOutputAcrossChunks()
  {
    using var definition = Lifetime.Define();
    var lifetime = definition.Lifetime;
    var (wire, protocol, scheduler) = Ide(lifetime);
    var bytes = System.Text.Encoding.UTF8.GetBytes("\u00e9!");
    InteractionContextModel ide = null;
    scheduler.Queue(() =>
    {
      ide = new InteractionContextModel(lifetime, protocol);
      ide.GetContextInfo.SetSync(_ => new RdContextInfo(RdJetPlatform.Linux));
      ide.CreateProcess.SetSync(_ => 1);
      ide.CreateOutputChannel.SetSync(_ => 2);
      ide.StartOutputChannel.SetSync(id =>
      {
        ide.OutputChannelData.Fire(new RdOutputChannelData(id, bytes[..1]));
        ide.OutputChannelData.Fire(new RdOutputChannelData(id, bytes[1..]));
        return JetBrains.Core.Unit.Instance;
      });
      ide.CloseOutputChannel.SetSync(_ => JetBrains.Core.Unit.Instance);
    });
    var (container, _) = ComposeShell(lifetime, wire.Port);
    Assert.True(SpinWait.SpinUntil(() => scheduler.OnIde(() => ide?.Connected.Value == true), TimeSpan.FromSeconds(30)), "the backend's model did not connect");

    // The process and its output are the plug-in's own classes, reached by their members' names.
    object Call(object target, string name, params object[] args) => target.GetType().GetMethod(name).Invoke(target, args);
    var context = ((IInteractionContextCreator)container.GetComponent(typeof(IInteractionContextCreator))).Create("wsl");
    var process = Call(context.GetType().GetProperty("ExecutionInteraction").GetValue(context), "Create", new System.Diagnostics.ProcessStartInfo("tool"), false);
    var output = "";
    Call(process, "SubscribeProcessingOutput", new Action<string>(text => output += text));
    Call(process, "StartProcessingOutput");
    Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref output).EndsWith('!'), TimeSpan.FromSeconds(30)), "the output did not arrive");
    Assert.Equal("\u00e9!", output);
    Call(process, "Dispose");
  }

  // The JSON plug-in's syntax-highlighting service of the JSON language, as the shell creates it,
  // gives a small JSON file no processor of its own.
  [Fact]
  public void GivesJsonFilesNoHighlightingProcessor()
  {
    using var definition = Lifetime.Define();
    var (container, _) = ComposeShell(definition.Lifetime, 1);
    var manager = container.GetComponents(typeof(SyntaxHighlightingManager)).Cast<SyntaxHighlightingManager>()
      .Single(m => m.GetType().GetCustomAttribute<LanguageAttribute>()?.LanguageType == typeof(JsonNewLanguage));
    Assert.Null(manager.CreateProcessor(new JsonFile("{ \"a\": [1, 2] }"), null));
  }

  private sealed class JsonFile : IPsiSourceFile
  {
    public JsonFile(string text) { Text = text; }
    public string Text { get; }
    public JetBrains.DocumentModel.IDocument Document => null;
    public string Name => "a.json";
    public IPsiSourceFileProperties Properties => null;
    public bool IsValid() => true;
    public JetBrains.ProjectModel.IProjectFile ToProjectFile() => null;
  }
}
