// Host program that plays the vendor platform's start of the IDE backend: it loads the backend
// assemblies beside it (and the runtime analysis' core, DPA.*), works out the running zones for the
// backend product's environment zone (with `/Product=RiderFlow`, that of the game-engine plug-in's
// backend, a product of its own, made of the plug-in's assembly and those it references: the IDE
// backend's features and plug-ins are not part of it),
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
using JetBrains.RiderFlow.Product;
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
    var commandLine = new ProductCommandLine(args);
    container.Register(commandLine).Register(new HostCommandLine(Directory.GetCurrentDirectory(), args));
    var product = commandLine.GetValue("Product") == "RiderFlow" ? typeof(IRiderFlowProductEnvironmentZone) : typeof(IRiderProductEnvironmentZone);
    if (product == typeof(IRiderFlowProductEnvironmentZone)) assemblies = ReferenceClosure(product.Assembly, assemblies);
    var configurations = new ProductConfigurations(assemblies, new[] { product }, container.CreateInstance);
    container.Register(configurations).Register(new ShellPartCatalogSet(configurations));
    var components = configurations.ComponentTypes(typeof(EnvironmentComponentAttribute), typeof(ShellComponentAttribute), typeof(LanguageAttribute), typeof(CounterUsagesCollectorAttribute)).ToList();
    container.RegisterTypes(components);
    container.RegisterTypes(configurations.ProtocolModelTypes(components));
    container.Compose();
    return (container, configurations);
  }

  /// <summary>The assembly and those of the loaded ones that it references, directly or not.</summary>
  private static System.Collections.Generic.List<Assembly> ReferenceClosure(Assembly root, System.Collections.Generic.List<Assembly> loaded)
  {
    var byName = loaded.GroupBy(a => a.GetName().Name).ToDictionary(g => g.Key, g => g.First());
    var closure = new System.Collections.Generic.List<Assembly> { root };
    for (var i = 0; i < closure.Count; i++)
      foreach (var reference in closure[i].GetReferencedAssemblies())
        if (byName.TryGetValue(reference.Name, out var assembly) && !closure.Contains(assembly)) closure.Add(assembly);
    return closure;
  }
}
