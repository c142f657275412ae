/*
 * Build steps that produce Rider backend packaging artifacts: native launchers for a .NET
 * Framework entry point and for CoreCLR executables on several runtimes, a third-party license
 * record, and a crossgen version file. Each launcher step builds a StuffingParams value through
 * chained With calls and passes it to LauncherInstallHelper.EmbedInSubplatformAsync, whose result
 * is the set of files to package. The remaining static classes hold shared relative paths, a file
 * name constant and a default profile name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.BindingRedirects;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Install.Launcher;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Extension;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Storage;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class GenerateRiderBackendLaunchers
  {
    [BuildStep]
    public static async Task<IReadOnlyCollection<SubplatformFileForPackagingFast>> CreateLaunchers(
      Lifetime lifetime, LauncherInstallHelper launchergen, 
      ILogger logger)
    {
      // The command line makes the launcher run Main of RiderBackendProgram, found by the assembly
      // name Rider.Backend.
      var builder = new LauncherCommandLineBuilder();
      builder.AddArgsForRunningManagedMethodByAssemblyName("Rider.Backend",
        "JetBrains.Rider.Backend.Product.RiderBackendProgram", "Main");
      // The minimum framework version is taken from the toolset's current default target framework
      // rather than being fixed here.
      builder.AddArg(LauncherCommandLine.Name.MinDotNetFrameworkVersion, ToolsetInfo.CurrentDefaultTargetFx.Version.ToString());
      builder.AddArg(LauncherCommandLine.Name.MinCommandLineEncoding);
      builder.AddArg(LauncherCommandLine.Name.ReadAssemblyTable);
      // Binding redirects are generated at build time and passed to the launcher as one argument.
      builder.AddArg(LauncherCommandLine.Name.AppDomain_BindingRedirects, BindingRedirects.GenerateLauncherAppDomainBindingRedirects());
      var param = new LauncherInstallHelper.StuffingParams();
      // Each With call's result is assigned back to param. This step has a single configuration, a
      // Windows x64 console launcher, and it is the only step that supplies a command line.
      param = param.
        WithSubplatform<GenerateRiderBackendLaunchers>().
        WithConfigurations(LauncherConfig.CreateNative(JetRuntimeId.WindowsX64, LauncherSubsystem.Console)).
        WithAppIcon(CoreImages.GenericProductIcon).
        WithCommandLine(builder).
        WithProduct(new ProductNameAndVersionArtifact("ExampleVendor", "ExampleVendor, Inc", "Rider.Backend", GlobalDefines.SemanticVersion));
      
      // The lifetime and logger are passed through unchanged; the embedded files are returned as
      // this step's output.
      return await launchergen.EmbedInSubplatformAsync(lifetime , param, logger);
    }
    
    [BuildStep]
    public static async Task<IReadOnlyCollection<SubplatformFileForPackagingFast>> CreateNetCoreLaunchers(
      Lifetime lifetime, LauncherInstallHelper launchergen, 
      ILogger logger)
    {
      var param = new LauncherInstallHelper.StuffingParams();
      // This launcher starts CoreCLR on ../Rider.Backend.exe, a path relative to the launcher, for
      // six runtime targets, all using the Windows subsystem.
      param = param
        .WithCoreClrExecuteAssembly(RelativePath.Parse("../Rider.Backend.exe"))
        .WithSubplatform<GenerateRiderBackendLaunchers>()
        .WithConfigurations(LauncherConfig.CreateNative(JetRuntimeId.LinuxGlibcArm64, LauncherSubsystem.Windows),
                      LauncherConfig.CreateNative(JetRuntimeId.LinuxGlibcX64, LauncherSubsystem.Windows),
                      LauncherConfig.CreateNative(JetRuntimeId.MacOsArm64, LauncherSubsystem.Windows),
                      LauncherConfig.CreateNative(JetRuntimeId.MacOsX64, LauncherSubsystem.Windows),
                      LauncherConfig.CreateNative(JetRuntimeId.WindowsArm64, LauncherSubsystem.Windows),
                      LauncherConfig.CreateNative(JetRuntimeId.WindowsX64, LauncherSubsystem.Windows))
        .WithAppIcon(CoreImages.GenericProductIcon)
        .WithProduct(new ProductNameAndVersionArtifact("ExampleVendor", "ExampleVendor, Inc", "Rider.Backend",
            GlobalDefines.SemanticVersion));
      // The naming scheme must be set after WithConfigurations, because it reads
      // param.LauncherConfigurations; set earlier, the dictionary would not hold these six
      // entries. Each configuration maps to an empty suffix.
      param = param
        .WithNamingScheme(new LauncherNamingScheme(param.LauncherConfigurations.ToDictionary(x => x, _ => "")));
      return await launchergen.EmbedInSubplatformAsync(lifetime, param, logger);
    }
    
    [BuildStep]
    public static async Task<IReadOnlyCollection<SubplatformFileForPackagingFast>> CreateNetCoreNiLaunchers(
      Lifetime lifetime, LauncherInstallHelper launchergen, 
      ILogger logger)
    {
      var param = new LauncherInstallHelper.StuffingParams();
      // Same as the CoreCLR step, but it targets ../Rider.Backend.ni.exe and only the two Windows
      // runtimes.
      param = param
        .WithCoreClrExecuteAssembly(RelativePath.Parse("../Rider.Backend.ni.exe"))
        .WithSubplatform<GenerateRiderBackendLaunchers>()
        .WithConfigurations(LauncherConfig.CreateNative(JetRuntimeId.WindowsArm64, LauncherSubsystem.Windows),
                      LauncherConfig.CreateNative(JetRuntimeId.WindowsX64, LauncherSubsystem.Windows))
        .WithAppIcon(CoreImages.GenericProductIcon)
        .WithProduct(new ProductNameAndVersionArtifact("ExampleVendor", "ExampleVendor, Inc", "Rider.Backend",
            GlobalDefines.SemanticVersion));
      // Each configuration maps to the suffix ".ni", so these launchers are named apart from the
      // ones of the plain CoreCLR step.
      param = param
        .WithNamingScheme(new LauncherNamingScheme(param.LauncherConfigurations.ToDictionary(x => x, _ => ".ni")));
      return await launchergen.EmbedInSubplatformAsync(lifetime, param, logger);
    }
  }

  public class RiderBackendLicenseProvider
  {
    [BuildStep]
    public static IEnumerable<SubplatformThirdPartyLicenseInfo> GetLicenses()
    {
      // One license entry covers the Rider/Rider.Backend subplatform and lists the seven
      // executables it applies to.
      var subplatformName = new SubplatformName(RelativePath.Parse("Rider/Rider.Backend"));
      yield return new SubplatformThirdPartyLicenseInfo(
        subplatformName, LibraryLicenseEntry.CreateJetBrainsPackageLicense(subplatformName), new[]
      {
        RelativePath.Parse("RiderClrProcessEnumerator32.exe"),
        RelativePath.Parse("RiderClrProcessEnumeratorIL.exe"),
        RelativePath.Parse("RiderJITDebuggerLauncher32.exe"),
        RelativePath.Parse("RiderJITDebuggerLauncher64.exe"),
        RelativePath.Parse("RiderWinFormsDesignerLauncher32.exe"),
        RelativePath.Parse("RiderWinFormsDesignerLauncher64.exe"),
        RelativePath.Parse("Rider.Backend64.exe"),
      });
    }
  }
  
  public class RiderCrossgenVersionGenerator
  {
    public const string CrossgenVersionFileName = "Rider.Backend.Crossgen.Version.txt";

    [BuildStep]
    public static IEnumerable<SubplatformFileForPackagingFast> Get(AllAssembliesOnEverything allAssemblies)
    {
      // If the subplatform found for this class is not a SubplatformOnSources, the step yields
      // nothing.
      if (allAssemblies.FindSubplatformByClass<RiderCrossgenVersionGenerator>() is
          SubplatformOnSources subplatform)
      {
        // The content is a new GUID in uppercase with its dashes removed, so 32 hex characters,
        // followed by the marketing version without spaces. Because the GUID is new on each run,
        // the file changes on every build even when the version does not.
        var immutableFileItem = ImmutableFileItem.CreateFromStream(RelativePath.Parse(CrossgenVersionFileName),
          stream => stream.WriteUtf8(Guid.NewGuid().ToUpperString().Replace("-", string.Empty) +
                                     GlobalDefines.FullMarketingVersionStringWithoutSpaces));

        // The file is packaged into the subplatform that was found, with the role Other.
        yield return new SubplatformFileForPackagingFast(subplatform.Name, immutableFileItem, PackageFileRole.Other);
      }
    }
  }

  public static class RiderLocations
  {
    /// <summary>
    /// These relative paths are written with backslash separators.
    /// </summary>
    public static readonly RelativePath DotFilesFolder = (RelativePath) ("lib\\MelbeTraHost");
    public static readonly RelativePath PluginsFolder = (RelativePath) ("plugins");
    public static readonly RelativePath PluginsCommonDotFilesFolder = (RelativePath) ("plugins\\dotCommon\\DotFiles");
    public static readonly RelativePath WindowsLauncher64 = (RelativePath) ("bin\\rider64.exe");
  }

  
  public static class RiderBackendSubplatformName
  {
    /// <summary>
    /// A default profile name shared as a static string.
    /// </summary>
    public static readonly string ProfileNameDefault = "RiderBackend";
  }
}
