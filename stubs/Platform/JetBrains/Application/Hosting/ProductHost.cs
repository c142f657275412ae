// Stand-in for the vendor platform's start of a product's shell, which the product's program calls:
// it loads the assemblies beside the program (and the runtime analysis' core, DPA.*), works out the running zones for the product's
// environment zone, has the component container create the environment, shell and language
// components (and the protocol's top-level models), opens a solution folder given on the command
// line as the main thread's first work (its solution components are created under the solution's
// lifetime), and calls the [PublicStaticIntMain] method with its arguments from the container. Its
// result is that method's; a start that fails gives 1. Arguments: the product's command line
// (`/Port=N` and other `/Key[=Value]`) and, optionally, a solution folder. A product of its own
// assemblies is made of its zone's assembly and those it references, directly or not.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.Threading;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.Util;

namespace JetBrains.Application.Hosting
{
  public static class ProductHost
  {
    public static int Run(Lifetime lifetime, string[] args, Type productEnvironmentZone, bool ownAssembliesOnly = false)
    {
      using var shell = Lifetime.Define(lifetime, "Shell");
      try
      {
        var (container, configurations) = ComposeShell(shell.Lifetime, args, productEnvironmentZone, ownAssembliesOnly);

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

    /// <summary>Composes the shell of the product for its command line, from the assemblies beside the program.</summary>
    public static (ComponentContainer container, ProductConfigurations configurations) ComposeShell(Lifetime lifetime, string[] args, Type productEnvironmentZone,
      bool ownAssembliesOnly = false)
    {
      var assemblies = Directory.GetFiles(AppContext.BaseDirectory, "JetBrains.*.dll")
        .Concat(Directory.GetFiles(AppContext.BaseDirectory, "DPA.*.dll")).Select(Assembly.LoadFrom).ToList();
      if (ownAssembliesOnly) assemblies = ReferenceClosure(productEnvironmentZone.Assembly, assemblies);
      var container = new ComponentContainer(lifetime, "Shell");
      container.Register(new ProductCommandLine(args)).Register(new HostCommandLine(Directory.GetCurrentDirectory(), args));
      var configurations = new ProductConfigurations(assemblies, new[] { productEnvironmentZone }, container.CreateInstance);
      var runningProducts = new JetBrains.Application.Environment.RunningProducts();
      container.Register(configurations).Register(new ShellPartCatalogSet(configurations)).Register(runningProducts);
      container.Register(new JetBrains.Application.Catalogs.PartCatalog(configurations));
      var components = configurations.ComponentTypes(typeof(EnvironmentComponentAttribute), typeof(ShellComponentAttribute), typeof(LanguageAttribute), typeof(CounterUsagesCollectorAttribute)).ToList();
      container.RegisterTypes(components);
      container.RegisterTypes(configurations.ProtocolModelTypes(components));
      container.Compose();
      runningProducts.ShellContainerComposed.Value = container;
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
}
