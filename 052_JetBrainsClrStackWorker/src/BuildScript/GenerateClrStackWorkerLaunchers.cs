/*
 * Build step that builds a launcher command line and embeds a native Windows console launcher into
 * a subplatform. The launcher starts the managed Main method of ClrStackWorkerMain in the worker
 * assembly. It is packaged with an icon and product name-and-version metadata, and the packaged
 * files are returned for later packaging steps. The only input is the injected launcher helper,
 * and the only output is the returned file collection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.BindingRedirects;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Install.Launcher;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.ClrStack.Worker.BuildScript
{
  public static class GenerateClrStackWorkerLaunchers
  {
    public static readonly string LauncherProductName = "JetBrains.ClrStack.Worker";

    [BuildStep]
    public static async Task<IReadOnlyCollection<SubplatformFileForPackagingFast>> CreateLaunchers(
      Lifetime lifetime, LauncherInstallHelper launchergen, ILogger logger)
    {
      var commandLine = new LauncherCommandLineBuilder()
        .AddArgsForRunningManagedMethodByAssemblyName(LauncherProductName, LauncherProductName + ".ClrStackWorkerMain", "Main")
        .AddArg(LauncherCommandLine.Name.DotNetCoreVersion, new Version(4, 0, 0, 0).ToString())
        .AddArg(LauncherCommandLine.Name.StartBackgroundThread)
        .AddArg(LauncherCommandLine.Name.TransferArgsToManagedMain)
        .AddArg(LauncherCommandLine.Name.BindingRedirects, BindingRedirects.GenerateLauncherAppDomainBindingRedirects());

      var @params = new LauncherInstallHelper.StuffingParams()
        .WithSubplatform(
          new SubplatformName((RelativePath)@"Rider\Rider.Backend"))
        .WithConfigurationsWindowsNativeConsole()
        .WithAppIcon(CoreImages.GenericProductIcon)
        .WithCommandLine(commandLine)
        .WithProduct(new ProductNameAndVersionArtifact("ExampleVendor", "ExampleVendor, Inc", LauncherProductName,
          GlobalDefines.SemanticVersion));

      // The awaited call does the embedding, so nothing is produced until the fully configured
      // parameters reach it.
      return await launchergen.EmbedInSubplatformAsync(lifetime, @params, logger);
    }
  }
}
