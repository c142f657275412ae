using System;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.Hosting;
using JetBrains.DotMemory.Ide.Rider;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.Info;
using Xunit;

public class MemorySessionTests
{
  // The shell creates the memory profiler's session launcher; attaching sets the configuration up
  // for an attach (no child processes, no allocations, finalizers) and hands it to the profiler,
  // which is not installed here, with the options of the IDE's command line that it inherits.
  [Fact]
  public void AttachPreparesTheConfigurationAndStartsTheProfiler()
  {
    using var definition = Lifetime.Define();
    var container = new ComponentContainer(definition.Lifetime, "Test shell");
    container.Register(new ProductCommandLine(new[] { "/LogFile=/tmp/ide.log", "/Internal", "/Port=1" }));
    var assemblies = new[] { typeof(MemorySessionLauncher).Assembly, typeof(ShellComponentAttribute).Assembly };
    var configurations = new ProductConfigurations(assemblies, Array.Empty<Type>(), container.CreateInstance);
    container.RegisterTypes(configurations.ComponentTypes(typeof(ShellComponentAttribute)).Where(t => t.Assembly == typeof(MemorySessionLauncher).Assembly || t.Name == "InstalledProductsDiscoveryComponent"));
    container.Compose();
    var launcher = container.GetComponent<MemorySessionLauncher>();

    var info = new MemoryInfo { CollectAllocations = JetBrains.Profiler.Windows.Info.Collect.Full };
    var argument = new StandaloneArgument { ProfileChildProcesses = true };
    var error = Assert.Throws<InvalidOperationException>(() => launcher.Attach(new ProfileConfiguration { Info = info, Argument = argument }));

    Assert.False(argument.ProfileChildProcesses);
    Assert.Equal(JetBrains.Profiler.Windows.Info.Collect.Nothing, info.CollectAllocations);
    Assert.True(info.CollectFinalizers);
    Assert.Contains("/Internal /LogFile=/tmp/ide.log", error.Message);
  }
}
