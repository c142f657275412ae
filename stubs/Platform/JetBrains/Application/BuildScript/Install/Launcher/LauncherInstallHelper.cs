// Stand-in for the vendor build system's LauncherInstallHelper: makes the native launchers of a
// program and embeds them in a subplatform's package. The build system itself is not here (its
// steps compile, they are not run): the parameters are collected, making launchers throws.
using System;
using System.Collections.Immutable;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Install.Launcher
{
  public class LauncherInstallHelper
  {
    public Task<ImmutableArray<SubplatformFileForPackagingFast>> EmbedInSubplatformAsync(Lifetime lifetime, StuffingParams @params, ILogger logger) =>
      throw new NotSupportedException("The build system's launcher generator is not here.");

    public sealed class StuffingParams
    {
      public SubplatformName Subplatform { get; private set; }
      public IReadOnlyList<LauncherConfig> Configurations { get; private set; } = new LauncherConfig[0];
      public CoreImages AppIcon { get; private set; }
      public LauncherCommandLineBuilder CommandLine { get; private set; }
      public ProductNameAndVersionArtifact Product { get; private set; }
      /// <summary>The subplatform whose CoreCLR program the launchers execute.</summary>
      public Subplatform ExecuteProject { get; private set; }
      public LauncherNamingScheme NamingScheme { get; private set; }
      public IReadOnlyList<LauncherConfig> LauncherConfigurations => Configurations;

      public StuffingParams WithSubplatform(SubplatformName subplatform) => With(p => p.Subplatform = subplatform);
      /// <summary>The launchers go in the subplatform that holds the class (named after its assembly).</summary>
      public StuffingParams WithSubplatform<TClass>() => WithSubplatform(new SubplatformName(RelativePath.Parse(typeof(TClass).Assembly.GetName().Name)));
      /// <summary>The program assembly that the launchers run through CoreCLR, relative to them.</summary>
      public RelativePath ExecuteAssembly { get; private set; }
      public StuffingParams WithCoreClrExecuteAssembly(RelativePath assembly) => With(p => p.ExecuteAssembly = assembly);
      public StuffingParams WithConfigurations(params LauncherConfig[] configurations) => With(p => p.Configurations = configurations);
      public StuffingParams WithConfigurationsWindowsNativeConsole() =>
        WithConfigurations(LauncherConfig.CreateNative(JetRuntimeId.WindowsX86, true), LauncherConfig.CreateNative(JetRuntimeId.WindowsX64, true), LauncherConfig.CreateNative(JetRuntimeId.WindowsArm64, true));
      public StuffingParams WithAppIcon(CoreImages icon) => With(p => p.AppIcon = icon);
      public StuffingParams WithCommandLine(LauncherCommandLineBuilder commandLine) => With(p => p.CommandLine = commandLine);
      public StuffingParams WithProduct(ProductNameAndVersionArtifact product) => With(p => p.Product = product);
      public StuffingParams WithCoreClrExecuteProject(Subplatform subplatform, ILogger logger) => With(p => p.ExecuteProject = subplatform);
      public StuffingParams WithNamingScheme(LauncherNamingScheme namingScheme) => With(p => p.NamingScheme = namingScheme);

      private StuffingParams With(Action<StuffingParams> change)
      {
        var copy = (StuffingParams)MemberwiseClone();
        change(copy);
        return copy;
      }
    }
  }
}
