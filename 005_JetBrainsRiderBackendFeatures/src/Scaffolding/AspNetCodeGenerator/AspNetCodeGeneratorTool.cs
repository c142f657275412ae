using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command;
using JetBrains.Rider.Model;
using JetBrains.Util;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator
{
  /// <summary>
  /// The ASP.NET code generator, a .NET tool of its own (`dotnet-aspnet-codegenerator`, installed for
  /// the user), run with the SDK's `dotnet` from the project's folder, and the packages that a
  /// project needs for it, at the version of the project's target framework.
  /// </summary>
  public class AspNetCodeGeneratorTool
  {
    private const string ToolPackageId = "dotnet-aspnet-codegenerator";
    private const string DesignPackageId = "Microsoft.VisualStudio.Web.CodeGeneration.Design";

    [NotNull] private readonly IProject myProject;

    public AspNetCodeGeneratorTool([NotNull] IProject project)
    {
      myProject = project;
    }

    /// <summary>Where the SDK puts the executable of a tool installed for the user.</summary>
    public string ToolPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dotnet", "tools",
      ToolPackageId + (PlatformUtil.IsRunningUnderWindows ? ".exe" : ""));

    /// <summary>Whether the tool is installed for the user, at the given version where one is given.</summary>
    public async Task<bool> IsInstalledAsync(Lifetime lifetime, [CanBeNull] string version = null)
    {
      var list = await lifetime.StartBackground(() => RunDotNet("tool", "list", "--global"));
      return list.ExitCode == 0 && (list.Output ?? "").Split('\n').Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        .Any(columns => columns.Length > 1 && columns[0].Equals(ToolPackageId, StringComparison.OrdinalIgnoreCase) && (version == null || columns[1] == version));
    }

    public Task<RunDotNetCommandResult> InstallAsync(Lifetime lifetime, string version) =>
      lifetime.StartBackground(() => RunDotNet("tool", "install", "--global", ToolPackageId, "--version", version));

    public Task<RunDotNetCommandResult> UninstallAsync(Lifetime lifetime) =>
      lifetime.StartBackground(() => RunDotNet("tool", "uninstall", "--global", ToolPackageId));

    /// <summary>
    /// The packages that the generator needs in the project for the item: its design package, with
    /// Entity Framework's (SQL Server or SQLite) where asked, and ASP.NET Core Identity's for
    /// Identity, each at the major version of the project's target framework.
    /// </summary>
    public List<PackageIdentity> GetRequiredNuGetPackageIds(ScaffoldedItemKind itemKind, bool installEntityFramework, bool installSqlite)
    {
      var ids = new List<string> { DesignPackageId };
      if (installEntityFramework)
        ids.AddItems("Microsoft.EntityFrameworkCore.Tools", installSqlite ? "Microsoft.EntityFrameworkCore.Sqlite" : "Microsoft.EntityFrameworkCore.SqlServer");
      if (itemKind == ScaffoldedItemKind.NetCore3Identity)
        ids.AddItems("Microsoft.AspNetCore.Identity.EntityFrameworkCore", "Microsoft.AspNetCore.Identity.UI");
      var version = new NuGetVersion(myProject.GetCurrentTargetFrameworkId().Version.Major, 0, 0);
      return ids.Select(id => new PackageIdentity(id, version)).ToList();
    }

    /// <summary>
    /// Installs each package that the project does not reference yet; a package it references at
    /// another version is kept, and that version told.
    /// </summary>
    public async Task<RequiredPackagesResult> InstallRequiredNuGetPackages([NotNull] IProject project, [NotNull] List<PackageIdentity> packages)
    {
      var solution = project.GetSolution();
      var installed = solution.GetComponent<NuGetPackageReferenceTracker>().GetInstalledPackages(project).Select(reference => reference.PackageIdentity).ToList();
      var nuGetOperator = solution.GetComponent<NuGetOperator>();
      var searcher = solution.GetComponent<NuGetSearcher>();
      var resolutionContext = NuGetResolutionContextFactory.Create(solution.GetComponent<NuGetOptionsProvider>().DependencyBehavior.Value, false, false, VersionConstraints.None);
      var results = new List<RequiredPackageResult>();
      foreach (var package in packages)
      {
        var existing = installed.FirstOrDefault(identity => identity.Id.Equals(package.Id, StringComparison.OrdinalIgnoreCase));
        if (existing != null)
        {
          results.Add(new RequiredPackageResult(package.Id, package.Version, true, existing.Version == package.Version ? null : existing.Version, null));
          continue;
        }
        var errors = new List<string>();
        try
        {
          await nuGetOperator.InstallAsync(project, package, resolutionContext, searcher.GetFeedContext());
        }
        catch (Exception e) when (!e.IsOperationCanceled())
        {
          errors.Add(e.Message);
        }
        results.Add(new RequiredPackageResult(package.Id, package.Version, errors.Count == 0, null, new InstallResult(errors)));
      }
      return new RequiredPackagesResult(results);
    }

    /// <summary>Runs the generator's command in the project's folder.</summary>
    public RunDotNetCommandResult GenerateItem([NotNull] CodeGeneratorCommand command) =>
      RunDotNet(new[] { command.Command }.Concat(command.Arguments).ToArray());

    /// <summary>The arguments are one command line, as the commands quote their values for it.</summary>
    private RunDotNetCommandResult RunDotNet(params string[] arguments)
    {
      var start = new ProcessStartInfo("dotnet", string.Join(" ", arguments))
      {
        WorkingDirectory = myProject.Location.FullPath, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
      };
      start.Environment["DOTNET_CLI_TELEMETRY_OPTOUT"] = "1";
      using var process = Process.Start(start)!;
      var error = process.StandardError.ReadToEndAsync();
      var output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      return new RunDotNetCommandResult(process.ExitCode, output, error.Result);
    }

    /// <summary>What the install of each required package did.</summary>
    public sealed class RequiredPackagesResult
    {
      public RequiredPackagesResult(List<RequiredPackageResult> operationResult) { OperationResult = operationResult; }
      public List<RequiredPackageResult> OperationResult { get; }
    }

    public sealed class RequiredPackageResult
    {
      public RequiredPackageResult(string packageId, NuGetVersion packageVersion, bool isInstalled, [CanBeNull] NuGetVersion installedPackageVersion, [CanBeNull] InstallResult installOperationResult)
      {
        PackageId = packageId;
        PackageVersion = packageVersion;
        IsInstalled = isInstalled;
        InstalledPackageVersion = installedPackageVersion;
        InstallOperationResult = installOperationResult;
      }

      public string PackageId { get; }
      /// <summary>The version the generator needs.</summary>
      public NuGetVersion PackageVersion { get; }
      public bool IsInstalled { get; }
      /// <summary>The version the project had already where it differs from the one needed, else null.</summary>
      [CanBeNull] public NuGetVersion InstalledPackageVersion { get; }
      /// <summary>The install's outcome, null where the package was there already.</summary>
      [CanBeNull] public InstallResult InstallOperationResult { get; }
    }

    public sealed class InstallResult
    {
      public InstallResult(List<string> errors) { Errors = errors; }
      public List<string> Errors { get; }
    }
  }
}
