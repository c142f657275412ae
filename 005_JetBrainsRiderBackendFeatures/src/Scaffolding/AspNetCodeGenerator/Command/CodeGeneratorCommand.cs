/*
 * Builds the command line for the aspnet-codegenerator tool from a project, and holds the outcome
 * of a finished dotnet run. Each option is a virtual property read from the project. Arguments
 * collects these options into a new list on every access. Subclasses change the output by
 * overriding the properties or by adding their own flags after these. RunDotNetCommandResult
 * stores exit code, output and error text, and decides success from them.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Platform.RdFramework.Base;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.MelbeTra.Feature.Services.Navigation.ReferencedCode;
using JetBrains.Rider.Backend.Env.NuGetClient;
using JetBrains.Rider.Backend.Env.Protocol;
using JetBrains.Rider.Backend.Env.Protocol.CodeGenerators;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.CodeGenMisc;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Identity;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.View;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command
{
  public class CodeGeneratorCommand
  {
    /// <summary>
    /// Protected, so only subclasses create commands. Every later property read goes through the
    /// stored project.
    /// </summary>
    protected CodeGeneratorCommand([NotNull] IProject project)
    {
      Project = project;
    }

    [NotNull]
    protected readonly IProject Project;

    public virtual string Command => "aspnet-codegenerator";

    /// <summary>
    /// The order is fixed: project path and target framework come first, then the optional NuGet
    /// package directory, the quoted configuration name and --no-build. Properties are read again
    /// on each access, so overrides take effect.
    /// </summary>
    public virtual List<string> Arguments =>
      new List<string>
      {
        "--project",
        Project.ProjectFileLocation.PathWithCurrentSolutionSeparators().QuoteIfNeeded(),
        "--target-framework",
        TargetFrameworkId.GetShortFolderName()
      }.Also(it =>
      {
        if (NuGetPackageDir != null)
          it.AddItems("--nuget-package-dir", NuGetPackageDir.PathWithCurrentSolutionSeparators().QuoteIfNeeded());
        if (Configuration != null)
          it.AddItems("--configuration", '"' + Configuration + '"');
        if (NoBuild)
          it.Add("--no-build");
      });

    /// <summary>
    /// Null when no NuGet package parent is found for the project; --nuget-package-dir is then left
    /// out.
    /// </summary>
    public virtual VirtualFileSystemPath NuGetPackageDir => NuGetUtil.FindNugetPackageParent(Project)?.InstallationDirectory;

    /// <summary>
    /// Looks up the managed configuration for the current target framework. When none exists the
    /// value is null and --configuration is dropped.
    /// </summary>
    [CanBeNull]
    public virtual string Configuration => Project.ProjectProperties.TryGetConfiguration<IManagedProjectConfiguration>(TargetFrameworkId)?.Name;

    public virtual TargetFrameworkId TargetFrameworkId => Project.GetCurrentTargetFrameworkId();

    public virtual FileSystemPath BuildBasePath => Project.ProjectFileLocation.ToNativeFileSystemPath();

    /// <summary>
    /// True unless overridden, so --no-build is always appended by default.
    /// </summary>
    public virtual bool NoBuild => true;
  }

  public class RunDotNetCommandResult

  {
    public RunDotNetCommandResult(int exitCode, [CanBeNull] string output, [CanBeNull] string error)
    {
      ExitCode = exitCode;
      Output = output;
      Error = error;
    }

    public int ExitCode { get; }

    public string Output { get; }

    public string Error { get; }

    /// <summary>
    /// Requires exit code 0 and empty error text. Output is not consulted, so a zero exit that
    /// wrote anything to the error stream counts as a failure.
    /// </summary>
    public bool IsSuccess => ExitCode == 0 && Error.IsEmpty();
  }
}
