// Host program that plays the vendor platform's start of the IDE backend: it loads the backend
// assemblies beside it, works out the running zones for the backend product's environment zone,
// has the component container create the environment and shell components, and calls the
// [PublicStaticIntMain] method with its arguments from the container. The protocol's top-level
// models are created as components too. A solution folder given on the command line is opened as
// the main thread's first work: its solution components are created under the solution's lifetime.
// Its exit code is that method's result. Arguments: the product's command line (`/Port=N` and other
// `/Key[=Value]`) and, optionally, a solution folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Product;
using JetBrains.Threading;
using JetBrains.Util;

internal static class Program
{
  public static int Main(string[] args)
  {
    using var shell = Lifetime.Define(Lifetime.Eternal, "Shell");
    try
    {
      var assemblies = Directory.GetFiles(AppContext.BaseDirectory, "JetBrains.*.dll").Select(Assembly.LoadFrom).ToList();
      var container = new ComponentContainer(shell.Lifetime, "Shell");
      container.Register(new ProductCommandLine(args));
      var configurations = new ProductConfigurations(assemblies, new[] { typeof(IRiderProductEnvironmentZone) }, container.CreateInstance);
      container.Register(configurations);
      var components = configurations.ComponentTypes(typeof(EnvironmentComponentAttribute), typeof(ShellComponentAttribute)).ToList();
      container.RegisterTypes(components);
      container.RegisterTypes(configurations.ProtocolModelTypes(components));
      container.Compose();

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
}
