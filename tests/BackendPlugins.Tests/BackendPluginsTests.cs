using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Application.Interaction;
using JetBrains.Application.Interaction.Deploy;
using JetBrains.Collections.Viewable;
using JetBrains.Ijent;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.Syntax;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.Plugins.Json.Psi;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Env;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model;
using JetBrains.RiderFlow.Env;
using JetBrains.RiderFlow.Product;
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

  // The zones these plug-ins need: those that the backend's (not yet built) feature activator turns
  // on for a remote environment with the JSON language and the code analysis, and those of the
  // game-engine plug-in's backend, which runs as a product of its own.
  private static readonly Type[] PlugInZones =
  {
    typeof(IIjentZone), typeof(ILanguageJsonNewZone), typeof(IMelbeTraHostNetFeatureZone), typeof(PsiFeaturesImplZone), typeof(DaemonEngineZone),
    typeof(IRiderFlowFeatureZone), typeof(IRiderFlowProductEnvironmentZone)
  };

  // Composes the shell as the backend's host does, from the assemblies beside it, connected to
  // the IDE's port.
  private static (ComponentContainer container, ProductConfigurations configurations) ComposeShell(Lifetime lifetime, int port, params object[] instances)
  {
    var container = new ComponentContainer(lifetime, "Test shell");
    container.Register(new ProductCommandLine(new[] { "/Port=" + port }));
    foreach (var instance in instances) container.Register(instance);
    var assemblies = Directory.GetFiles(AppContext.BaseDirectory, "JetBrains.*.dll").Select(Assembly.LoadFrom).ToList();
    var configurations = new ProductConfigurations(assemblies, new[] { typeof(IRiderProductEnvironmentZone) }.Concat(PlugInZones), container.CreateInstance);
    container.Register(configurations);
    var components = configurations.ComponentTypes(typeof(EnvironmentComponentAttribute), typeof(ShellComponentAttribute), typeof(JetBrains.UsageStatistics.FUS.Collectors.CounterUsagesCollectorAttribute)).ToList();
    container.RegisterTypes(components);
    container.RegisterTypes(configurations.ProtocolModelTypes(components));
    container.Compose();
    return (container, configurations);
  }

  private static (SocketWire.Server wire, Protocol protocol, IScheduler scheduler) Ide(Lifetime lifetime)
  {
    var scheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "Test IDE");
    var wire = new SocketWire.Server(lifetime, scheduler, null, "Test IDE");
    return (wire, new Protocol("Test IDE", new Serializers(), new Identities(IdKind.Client), scheduler, wire, lifetime), scheduler);
  }

  // Each plug-in is loaded by the backend's host, and each of its shell components that its zones
  // allow is created once when the shell starts (the remote-environment plug-in's among them).
  [Fact]
  public void CreatesTheShellComponentsOfThePlugIns()
  {
    using var definition = Lifetime.Define();
    var (wire, _, _) = Ide(definition.Lifetime);
    var (container, configurations) = ComposeShell(definition.Lifetime, wire.Port);

    var shellComponents = configurations.Types
      .Where(t => PlugIns.Contains(t.Assembly.GetName().Name) && t.IsDefined(typeof(ShellComponentAttribute), false)).ToList();
    Assert.Equal(new[] { "JetBrains.Ijent", "JetBrains.Rider.Roslyn.Host", "JetBrains.RiderFlow.BackendHost" }, shellComponents.Select(t => t.Assembly.GetName().Name).Distinct().OrderBy(n => n));
    foreach (var type in shellComponents)
    {
      Assert.True(configurations.IsAllowed(type), type.FullName);
      Assert.Single(container.GetComponents(type));
    }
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
    var (container, _) = ComposeShell(lifetime, wire.Port, new SideCar());
    Assert.True(SpinWait.SpinUntil(() => ide?.Connected.Value == true, TimeSpan.FromSeconds(30)), "the backend's model did not connect");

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
    Assert.Equal(new RdDeploymentResource("sidecar", "Sidecar", "1.0"), resources.Result.Value.Unwrap().Single());
  }

  // The JSON plug-in's syntax-highlighting service of the JSON language gives a small JSON file
  // no processor of its own.
  [Fact]
  public void GivesJsonFilesNoHighlightingProcessor()
  {
    var manager = typeof(JetBrains.MelbeTra.Plugins.Json.Rider.ZoneMarker).Assembly.GetTypes()
      .Single(t => t.GetCustomAttribute<LanguageAttribute>()?.LanguageType == typeof(JsonNewLanguage) && typeof(SyntaxHighlightingManager).IsAssignableFrom(t));
    var instance = (SyntaxHighlightingManager)Activator.CreateInstance(manager, nonPublic: true);
    Assert.Null(instance.CreateProcessor(new JsonFile("{ \"a\": [1, 2] }"), null));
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

  private sealed class SideCar : IRemoteEnvironmentDeploymentResource
  {
    public string Id => "sidecar";
    public string Name => "Sidecar";
    public string Version => "1.0";
    public IEnumerable<EntryForDeploy> GetEntries(Lifetime lifetime, JetRuntimeId runtimeId, RiderRemoteEnvironmentFolders commonFolders) => Array.Empty<EntryForDeploy>();
    public IEnumerable<EntryForDeploy> GetEntriesWhenRunningFromSources(Lifetime lifetime, JetRuntimeId runtimeId, RiderRemoteEnvironmentFolders commonFolders) => Array.Empty<EntryForDeploy>();
    public void PostProcessDeployedFiles(VirtualFileSystemPath baseFolder) { }
  }
}
