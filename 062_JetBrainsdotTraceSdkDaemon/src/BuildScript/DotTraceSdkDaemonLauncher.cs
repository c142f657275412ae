/*
 * Build steps that produce native launcher executables for the daemon and embed them into its
 * subplatform for packaging. The constants class supplies the host name, executable name and
 * entry-point namespace and method used in launcher command lines. CreateNetCoreLaunchers reads
 * the deps.json of the builder's subplatform, derives runtime config artifacts from it, and
 * configures console launchers for six runtime ids. CreateNetFrameworkLaunchers builds a command
 * line that runs the managed entry point on CLR 4.0, but only when the builder's subplatform comes
 * from sources.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.BindingRedirects;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Util;
using JetBrains.Application.BuildScript.Install.Launcher;
using JetBrains.Build;
using JetBrains.HabitatDetector;

namespace JetBrains.dotTrace.SdkDaemon.BuildScript
{
  internal class DotTraceSdkDaemonConstants
  {
    public const string Host = "JetBrains.dotTrace.SdkDaemon";
    public const string ExecutableNameWithoutExtension = "JetBrains.dotTrace.SdkDaemon";
    public const string EntryPointNamespace = "JetBrains.dotTrace.SdkDaemon.Descriptors";
    public const string EntryPointMethodName = "Main";

    /// <summary>
    /// Resolves the subplatform that contains the DotTraceSdkDaemonConstants class.
    /// </summary>
    public static Subplatform GetSubplatform(AllAssembliesOnEverything allass)
    {
      return allass.FindSubplatformByClass<DotTraceSdkDaemonConstants>();
    }
  }

  public sealed class DotTraceSdkDaemonExecutableBuilder
  {
    [BuildStep]
    public static Task<System.Collections.Immutable.ImmutableArray<SubplatformFileForPackagingFast>> CreateNetCoreLaunchers(
      JetBrains.Lifetimes.Lifetime lifetime,
      AllAssembliesOnSources aas,
      LauncherInstallHelper launcherGen,
      ILogger logger,
      out DepsJsonFile depsJsonFile,
      out RuntimeConfigJsonArtifact[] runtimeConfigs)
    {
       // The out variable sp is the subplatform the deps file belongs to; it is passed to
       // WithCoreClrExecuteProject below, so both describe the same project.
       depsJsonFile = aas.GetDepsJsonFile<DotTraceSdkDaemonExecutableBuilder>(out var sp);

      var configProperties = new ConfigProperties
      {
        DefaultStackSize = 200000,
        SetAppPaths = true,
      };

      // Both out parameters must be assigned before returning. The first artifact is the generic
      // runtime config and the second is the Windows one with the ".windows" suffix; both use the
      // same config properties.
      runtimeConfigs = new[]
      {
        depsJsonFile.GetRuntimeConfigArtifact(configProperties),
        depsJsonFile.GetRuntimeConfigArtifact(configProperties, JetPlatform.Windows, ".windows"),
      };

     
      LauncherInstallHelper.StuffingParams stuffingParams = new LauncherInstallHelper.StuffingParams();

      // Each With call returns updated parameters, so the result is reassigned. The six
      // configurations cover Linux glibc, macOS and Windows on Arm64 and x64, all with the console
      // subsystem.
      stuffingParams = stuffingParams
        .WithCoreClrExecuteProject(sp, logger)
        .WithConfigurations(
          LauncherConfig.CreateNative(JetRuntimeId.LinuxGlibcArm64,LauncherSubsystem.Console),
          LauncherConfig.CreateNative(JetRuntimeId.LinuxGlibcX64,LauncherSubsystem.Console),
          LauncherConfig.CreateNative(JetRuntimeId.MacOsArm64,LauncherSubsystem.Console),
          LauncherConfig.CreateNative(JetRuntimeId.MacOsX64,LauncherSubsystem.Console),
          LauncherConfig.CreateNative(JetRuntimeId.WindowsArm64, LauncherSubsystem.Console),
          LauncherConfig.CreateNative(JetRuntimeId.WindowsX64, LauncherSubsystem.Console)
        )
        .WithAppIcon(CoreImages.GenericProductIcon)
        .WithProduct(new ProductNameAndVersionArtifact("ExampleVendor", "ExampleVendor, Inc", DotTraceSdkDaemonConstants.Host, GlobalDefines.SemanticVersion));

      // This must come after WithConfigurations because it reads
      // stuffingParams.LauncherConfigurations. Every configuration maps to an empty string in the
      // naming scheme.
      stuffingParams = stuffingParams
        .WithNamingScheme(new LauncherNamingScheme(
          stuffingParams.LauncherConfigurations.ToDictionary(x => x, _ => ""))
        );

      // The task is returned without awaiting it here.
      return launcherGen.EmbedInSubplatformAsync(lifetime, stuffingParams, logger);
    }

    [BuildStep]
    public static async Task<System.Collections.Generic.IReadOnlyCollection<SubplatformFileForPackagingFast>> CreateNetFrameworkLaunchers(
      JetBrains.Lifetimes.Lifetime lifetime,
      AllAssembliesOnEverything allAssembliesOnEverything,
      LauncherInstallHelper launcherGen,
      ILogger logger)
    {
      var debugApiDllLauncherSubplatform = allAssembliesOnEverything.FindSubplatformByClass<DotTraceSdkDaemonExecutableBuilder>();
      // Any other kind of subplatform skips launcher generation and falls through to the empty
      // result below.
      if (debugApiDllLauncherSubplatform is SubplatformOnSources)
      {
        var sourcesSubplatform = debugApiDllLauncherSubplatform.Name;

        var cli = new LauncherCommandLineBuilder();

        // Makes the launcher run the method Main in the Descriptors namespace of the daemon
        // assembly, which is located by name.
        cli.AddArgsForRunningManagedMethodByAssemblyName(
          DotTraceSdkDaemonConstants.ExecutableNameWithoutExtension,
          DotTraceSdkDaemonConstants.EntryPointNamespace,
          DotTraceSdkDaemonConstants.EntryPointMethodName);

        // CLR version to use
        cli.AddArg(LauncherCommandLine.Name.FrameworkVersion, new Version(4, 0, 0, 0).ToString());

        // Platform arch
        cli.AddArg(LauncherCommandLine.Name.PlatformArch);

        // Launcher type
        cli.AddArg(LauncherCommandLine.Name.AppHostLauncherTypeNoCopy);

        // Binding redirects
        cli.AddArg(LauncherCommandLine.Name.RedirectsArg, BindingRedirects.GenerateLauncherAppDomainBindingRedirects());

        // Embed everything
        var stuffingParams = new LauncherInstallHelper.StuffingParams();

        // Unlike the .NET Core step, this targets the subplatform by name, has a single Windows
        // Arm64 configuration using the Windows subsystem, and passes the command line built
        // above.
        stuffingParams = stuffingParams
          .WithSubplatform(sourcesSubplatform)
          .WithConfigurations(LauncherConfig.CreateNative(JetRuntimeId.WindowsArm64, LauncherSubsystem.Windows))
          .WithAppIcon(CoreImages.GenericProductIcon)
          .WithCommandLine(cli)
          .WithProduct(new ProductNameAndVersionArtifact("ExampleVendor", "ExampleVendor, Inc", DotTraceSdkDaemonConstants.Host, GlobalDefines.SemanticVersion));

        return await launcherGen.EmbedInSubplatformAsync(lifetime, stuffingParams, logger);
      }

      // An empty list means this build step contributes no files.
      return Enumerable.Empty<SubplatformFileForPackagingFast>().ToList();
    }
  }
}
