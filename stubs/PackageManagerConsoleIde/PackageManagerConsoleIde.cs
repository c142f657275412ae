// Example that plays the IDE backend's part for the package manager console's PowerShell module
// (part 080). It listens on a loopback port as the backend does, starts PowerShell (hosted through
// the PowerShell SDK), imports the module and initializes it with that port as the IDE does, runs
// PowerShell commands in the console and prints what they write. As the backend it serves the
// solution's projects (project files, numbered from 1 in the order given) to Get-Project, over
// the DTE protocol too, and searches the package source given with -Source for Find-Package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.PMC.PowerShell;
using JetBrains.Rider.PMC.PowerShell.Model;
using NuGet.Common;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;

public sealed class PackageManagerConsoleIde : IDisposable
{
  private const string CSharpProjectKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
  private readonly LifetimeDefinition myLifetime = new LifetimeDefinition(Lifetime.Eternal);
  private readonly IScheduler myScheduler;
  private readonly List<string> myProjects;
  private readonly SocketWire.Server myWire;

  public PackageManagerConsoleIde(IEnumerable<string> projectFiles)
  {
    myProjects = projectFiles.Select(Path.GetFullPath).ToList();
    var lifetime = myLifetime.Lifetime;
    myScheduler = SingleThreadScheduler.RunOnSeparateThread(lifetime, "IDE");
    myWire = new SocketWire.Server(lifetime, myScheduler, null, "IDE");
    var protocol = new Protocol("IDE", new Serializers(), new Identities(IdKind.Server), myScheduler, myWire, lifetime);
    Model = new RdPsModuleBackendModel(lifetime, protocol);
    Model.SessionId.Value = 1;
    Model.PmcMode.Advise(lifetime, mode =>
    {
      if (mode != null) Model.SelectableItemsAvailable.Value = true;
    });
    // The model is the console's copy: the calls it makes are answered here through their endpoints.
    ((IRdEndpoint<Unit, CmdletProcessingSession>)Model.CreateGetProjectProcessingSession).SetSync(_ => CreateSession<GetProjectInputData>(GetProjectsAsync));
    ((IRdEndpoint<Unit, CmdletProcessingSession>)Model.CreateFindPackageProcessingSession).SetSync(_ => CreateSession<FindPackageInputData>(FindPackagesAsync));
    ((IRdEndpoint<Unit, int>)Model.StartEnvDteHost).SetSync(_ => StartDteHost());
  }

  public RdPsModuleBackendModel Model { get; }

  /// <summary>Starts PowerShell, imports the module and connects it to this backend as the IDE does.</summary>
  public System.Management.Automation.PowerShell StartConsole(string mode = "Terminal")
  {
    var console = System.Management.Automation.PowerShell.Create();
    console.AddScript("param($module, $port, $mode) Import-Module $module; " +
                      "[JetBrains.Rider.PMC.PowerShell.PsModuleExecutionContext]::Initialize($port, $mode, $Host, $PSVersionTable.PSVersion.Major)")
      .AddArgument(typeof(PsModuleExecutionContext).Assembly.Location).AddArgument(myWire.Port).AddArgument(mode)
      .Invoke();
    return console;
  }

  public void Dispose() => myLifetime.Terminate();

  /// <summary>A processing session whose records the given processor writes; it ends each phase with the processor's error, if any.</summary>
  private CmdletProcessingSession CreateSession<TInput>(Func<TInput, CmdletProcessingSession, Task> processRecordAsync) where TInput : PowerShellInputData
  {
    var session = new CmdletProcessingSession();
    TInput input = null;
    session.InputData.AdviseOn(myLifetime.Lifetime, myScheduler, data => input = (TInput)data);
    Started(session.BeginProcessing).Advise(myLifetime.Lifetime, _ => session.BeginProcessing.End.Fire(null));
    Started(session.EndProcessing).Advise(myLifetime.Lifetime, _ => session.EndProcessing.End.Fire(null));
    Started(session.ProcessRecord).Advise(myLifetime.Lifetime, _ => Task.Run(async () =>
    {
      string error = null;
      try
      {
        await processRecordAsync(input, session);
      }
      catch (Exception e)
      {
        error = e.Message;
      }
      session.ProcessRecord.End.Fire(error);
    }));
    return session;
  }

  /// <summary>
  /// The signal that starts a phase: in the console's copy of the model only firing it is public,
  /// while the IDE's copy advises it.
  /// </summary>
  private static ISignal<Unit> Started(CmdletProcessingMethod phase) =>
    (ISignal<Unit>)typeof(CmdletProcessingMethod).GetField("_Start", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(phase);

  /// <summary>All projects, those whose names match -Name (matched by the console), or else the first one.</summary>
  private async Task GetProjectsAsync(GetProjectInputData input, CmdletProcessingSession session)
  {
    var names = myProjects.Select(Path.GetFileNameWithoutExtension).ToList();
    var selected = input.All ? names : input.Name.Count == 0 ? names.Take(1).ToList() : new List<string>();
    foreach (var pattern in input.All ? new List<string>() : input.Name)
    {
      var matches = await ((IRdCall<GetMatchesArgs, List<string>>)session.GetMatches).Start(myLifetime.Lifetime, new GetMatchesArgs(names, pattern)).AsTask();
      if (matches == null) session.WriteMessage.Fire(new PowerShellMessage($"Project '{pattern}' was not found.", RdMessageLevel.Error));
      else selected.AddRange(matches);
    }
    session.WriteObjects.Fire(selected.Distinct().Select(name => (RdPowerShellOutputType)new RdProject(names.IndexOf(name) + 1)).ToList());
  }

  /// <summary>Searches the package source named by -Source for the id given.</summary>
  private static async Task FindPackagesAsync(FindPackageInputData input, CmdletProcessingSession session)
  {
    if (input.Source.Length == 0) throw new InvalidOperationException("No package source is selected; give one with -Source.");
    var search = await Repository.Factory.GetCoreV3(input.Source).GetResourceAsync<PackageSearchResource>();
    var found = await search.SearchAsync(input.Id, new SearchFilter(input.IncludePrerelease), input.Skip, input.First, NullLogger.Instance, CancellationToken.None);
    var packages = new List<RdPowerShellOutputType>();
    foreach (var package in found)
    {
      var versions = input.AllVersions ? (await package.GetVersionsAsync()).Select(v => v.Version.ToString()).ToList() : new List<string> { package.Identity.Version.ToString() };
      packages.Add(new RdPowerShellRemotePackage(package.Description ?? "", package.Identity.Id, versions, input.AllVersions, package.LicenseUrl?.ToString()));
    }
    session.WriteObjects.Fire(packages);
  }

  /// <summary>The DTE host: answers the console's questions about the solution's projects on a port of its own.</summary>
  private int StartDteHost()
  {
    var lifetime = myLifetime.Lifetime;
    var wire = new SocketWire.Server(lifetime, myScheduler, null, "DTE host");
    var dte = new DteProtocolModel(lifetime, new Protocol("DTE host", new Serializers(), new Identities(IdKind.Server), myScheduler, wire, lifetime));
    ((IRdEndpoint<ProjectItemModel, string>)dte.Project_get_Name).SetSync(item => Path.GetFileNameWithoutExtension(myProjects[item.Id - 1]));
    ((IRdEndpoint<ProjectItemModel, string>)dte.Project_get_FullName).SetSync(item => myProjects[item.Id - 1]);
    ((IRdEndpoint<ProjectItemModel, string>)dte.Project_get_Kind).SetSync(_ => CSharpProjectKind);
    return wire.Port;
  }

  /// <summary>
  /// PackageManagerConsoleIde [--project FILE]... COMMAND...: runs each PowerShell command in the
  /// console and prints its output, messages and errors.
  /// </summary>
  public static int Main(string[] args)
  {
    var projects = new List<string>();
    var commands = new List<string>();
    for (var i = 0; i < args.Length; i++)
    {
      if (args[i] == "--project" && i + 1 < args.Length) projects.Add(args[++i]);
      else commands.Add(args[i]);
    }

    using var ide = new PackageManagerConsoleIde(projects);
    using var console = ide.StartConsole();
    var failed = false;
    foreach (var command in commands)
    {
      Console.WriteLine($"PM> {command}");
      console.Commands.Clear();
      console.Streams.ClearStreams();
      console.AddScript(command).AddCommand("Out-String").AddParameter("Width", 160);
      try
      {
        foreach (var text in console.Invoke<string>()) Console.Write(text);
      }
      catch (RuntimeException e)
      {
        Console.WriteLine($"error: {e.Message}");
        failed = true;
      }
      foreach (var information in console.Streams.Information) Console.WriteLine(information);
      foreach (var warning in console.Streams.Warning) Console.WriteLine($"warning: {warning}");
      foreach (var error in console.Streams.Error) Console.WriteLine($"error: {error}");
      failed |= console.HadErrors;
    }
    PsModuleExecutionContext.Terminate();
    return failed ? 1 : 0;
  }
}
