// Host program that plays the vendor platform's start of the IDE backend: it loads the backend
// assemblies beside it (and the runtime analysis' core, DPA.*), works out the running zones for the backend product's environment zone,
// has the component container create the environment, shell and language components, and calls
// the [PublicStaticIntMain] method with its arguments from the container. The protocol's top-level
// models are created as components too. A solution folder given on the command line is opened as
// the main thread's first work: its solution components are created under the solution's lifetime.
// Its log, with each component created, goes to backend.<start time>.log in the log folder
// (JETLOGS). Its exit code is that method's result. Arguments: the product's command line
// (`/Port=N` and other `/Key[=Value]`) and, optionally, a solution folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Product;
using JetBrains.Threading;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.Util;
using JetBrains.Util.Logging;

public static class Program
{
  public static int Main(string[] args)
  {
    using var shell = Lifetime.Define(Lifetime.Eternal, "Shell");
    Logger.AttachRootListener(shell.Lifetime, new FileLogEventListener(Logger.LogFolderPath / "backend.{pdate}.log"), LoggingLevel.INFO);
    try
    {
      var (container, configurations) = ComposeShell(shell.Lifetime, args);

      var solutionFolder = args.FirstOrDefault(Directory.Exists);
      if (solutionFolder != null)
        JetDispatcher.CurrentDispatcher.BeginInvoke(() =>
          container.GetComponent<SolutionsManager>().OpenSolution(VirtualFileSystemPath.Parse(Path.GetFullPath(solutionFolder), InteractionContext.Local)));

      var main = configurations.Types.Where(configurations.IsAllowed)
        .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
        .Single(m => m.IsDefined(typeof(PublicStaticIntMainAttribute)));
      return (int)container.Invoke(main);
    }
    catch (Exception e)
    {
      Console.Error.WriteLine("The backend failed to start: " + e);
      return 1;
    }
  }

  /// <summary>Composes the shell of the backend product for its command line, from the assemblies beside the host.</summary>
  public static (ComponentContainer container, ProductConfigurations configurations) ComposeShell(Lifetime lifetime, string[] args)
  {
    var assemblies = Directory.GetFiles(AppContext.BaseDirectory, "JetBrains.*.dll")
      .Concat(Directory.GetFiles(AppContext.BaseDirectory, "DPA.*.dll")).Select(Assembly.LoadFrom).ToList();
    var container = new ComponentContainer(lifetime, "Shell");
    container.Register(new ProductCommandLine(args));
    var configurations = new ProductConfigurations(assemblies, new[] { typeof(IRiderProductEnvironmentZone) }, container.CreateInstance);
    container.Register(configurations);
    var components = configurations.ComponentTypes(typeof(EnvironmentComponentAttribute), typeof(ShellComponentAttribute), typeof(LanguageAttribute), typeof(CounterUsagesCollectorAttribute)).ToList();
    container.RegisterTypes(components);
    container.RegisterTypes(configurations.ProtocolModelTypes(components));
    container.Compose();
    return (container, configurations);
  }
}
