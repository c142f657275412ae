// Stand-in for the vendor platform's host of a console program: the description of the host
// (its log engine, the folder of its packages, its name, its environment zone, its greeting and
// the components the program adds) and its run. CreateAndRun writes the log to the console, loads
// the JetBrains.* assemblies of the packages folder, works out the running zones from the
// environment zone, has the component container create the environment and shell components (the
// platform stand-in's own ones when another needs them),
// and calls the [PublicStaticIntMain] method with its arguments from the container (the process's
// command line among them); its result is the verdict's exit code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.Common.Util.Shell.ConsoleHelpers;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Application.Environment.HostParameters
{
  public sealed class JetHostParameters
  {
    private IFilter[] myLogFilters;
    private string myPackagesFolder;
    private HostInfo myHostInfo;
    private Type myEnvironmentZone;
    private Func<string> myGreeting;
    private readonly List<CustomComponentHostMixin> myCustomComponents = new List<CustomComponentHostMixin>();

    public JetHostParameters OnConsoleEngine(IFilter[] logFilters)
    {
      myLogFilters = logFilters;
      return this;
    }

    public JetHostParameters OnPackagesInFlatFolderOfAssembly(Assembly assembly)
    {
      myPackagesFolder = Path.GetDirectoryName(assembly.Location);
      return this;
    }

    public JetHostParameters Hosted(HostInfo hostInfo)
    {
      myHostInfo = hostInfo;
      return this;
    }

    public JetHostParameters InEnvironmentZone<TZone>()
    {
      myEnvironmentZone = typeof(TZone);
      return this;
    }

    public JetHostParameters CustomConsoleGreeting(Func<string> greeting)
    {
      myGreeting = greeting;
      return this;
    }

    public JetHostParameters CustomAdd(CustomComponentHostMixin mixin)
    {
      myCustomComponents.Add(mixin);
      return this;
    }

    public JetHostRunVerdict CreateAndRun()
    {
      var name = myHostInfo?.Details.HostFolderName ?? "Host";
      using var host = Lifetime.Define(Lifetime.Eternal, name);
      try
      {
        foreach (var filter in myLogFilters ?? new IFilter[0]) Log.AddFilter(host.Lifetime, filter);
        Logger.AttachRootListener(host.Lifetime, new ConsoleListener(), LoggingLevel.INFO);
        if (myGreeting != null) Console.WriteLine(myGreeting());

        var folder = myPackagesFolder ?? AppContext.BaseDirectory;
        var assemblies = Directory.GetFiles(folder, "JetBrains.*.dll").Select(Assembly.LoadFrom).ToList();
        var container = new ComponentContainer(host.Lifetime, name);
        var instances = new List<object> { new ProductCommandLine(System.Environment.GetCommandLineArgs().Skip(1)) };
        if (myHostInfo != null) instances.Add(myHostInfo);
        instances.AddRange(myCustomComponents.Select(c => c.CreateComponent()));
        foreach (var instance in instances) container.Register(instance);

        var zones = myEnvironmentZone == null ? new Type[0] : new[] { myEnvironmentZone };
        var configurations = new ProductConfigurations(assemblies, zones, container.CreateInstance);
        container.Register(configurations);
        container.Register(new ShellPartCatalogSet(configurations));
        var components = configurations.ComponentTypes(typeof(EnvironmentComponentAttribute), typeof(ShellComponentAttribute))
          .Where(type => !instances.Any(type.IsInstanceOfType));
        container.RegisterTypes(components);
        // The program's own components are created now; those of the platform stand-in when one needs them.
        foreach (var component in components.Where(type => type.Assembly != typeof(JetHostParameters).Assembly).ToList()) container.GetComponent(component);

        var main = configurations.Types.Where(configurations.IsAllowed)
          .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
          .Single(m => m.IsDefined(typeof(PublicStaticIntMainAttribute)));
        return new JetHostRunVerdict((int)container.Invoke(main));
      }
      catch (Exception e)
      {
        Console.Error.WriteLine($"{name} failed to start: {e}");
        return new JetHostRunVerdict(1);
      }
    }

    private sealed class ConsoleListener : ILogEventListener
    {
      public void OnLogEvent(LogEvent logEvent) => Console.WriteLine(logEvent);
    }
  }
}
