/*
 * Builds a fixed catalogue of diagnostics against the loaded solution, so that each diagnostic
 * kind listed here has at least one instance made from literal arguments. The public Create takes
 * the solution read lock, reads the build tool, the solution mark and the marks of all projects,
 * and adds one solution load error and one warning. It then runs the private static Create once
 * per project and adds everything it yields. Because the list is filled inside the lock scope,
 * every diagnostic is built while the read lock is held. Ignores names two diagnostic types that
 * Create never builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.platforms;
using JetBrains.Application.platforms.GlobalJson;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic.Components;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic.TargetAnalyzers;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Diagnostics;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Discovering;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.ProblemsView.Internal
{
  [SolutionComponent]
  public class ProjectModelDiagnosticsDump : DiagnosticsDumpBase
  {
    private readonly ISolution mySolution;
    private readonly ISolutionToolset mySolutionToolset;
    
    public ProjectModelDiagnosticsDump(ISolution solution, ISolutionToolset solutionToolset)
    {
      mySolution = solution;
      mySolutionToolset = solutionToolset;
    }
    
    public override IEnumerable<IDiagnostic> Create()
    {
      // The lock is released when Create returns. The lazy per-project sequences are drained by
      // AddRange before that, so none of them is built outside the lock.
      using var _ = mySolution.Locks.UsingReadLock();

      // The build tool and solution mark are asserted non-null, while the .NET Core toolset may be
      // null and is passed on unchecked.
      var buildTool = Assertion.NotNull(mySolutionToolset.GetBuildTool(), "mySolutionToolset.GetBuildTool()");
      var solutionMark = Assertion.NotNull(mySolution.GetSolutionMark(), "mySolution.GetSolutionMark()");
      // Projects without a mark are dropped here, so a solution whose projects have no marks gets
      // only the two solution-level entries.
      var projectMarks = mySolution.GetAllProjects().Select(x => x.GetProjectMark()).WhereNotNull().ToList();

      var list = new List<IDiagnostic>
      {
        new SolutionLoadError(solutionMark, Strings.ErrorDuringLoadingSolution_Text, start: 1),
        new SolutionLoadWarning(solutionMark, Strings.WarningDuringLoadingSolution_Text, start: 1)
      };
      
      // The toolset is queried again on each pass. For N marked projects, the result holds 2 plus
      // N times the per-project count.
      foreach (var projectMark in projectMarks)
      {
        list.AddRange(Create(projectMark, buildTool, mySolutionToolset.GetDotNetCoreToolset()));
      }
      return list;
    }

    /// <summary>
    /// Yields exactly two types. Neither of them appears among the diagnostics built in this class.
    /// </summary>
    public override IEnumerable<Type> Ignores()
    {
      yield return typeof(MsBuildProjectLoadWithMissingPackages);
      yield return typeof(MsBuildProjectReferenceError);
    }

    /// <summary>
    /// A lazy iterator that builds one diagnostic per statement, in declaration order. Most entries
    /// carry the given project mark, and entries built from a configuration, path, version or load
    /// error use fixed literal values. Nothing here reads the project itself apart from its file
    /// path.
    /// </summary>
    private static IEnumerable<IDiagnostic> Create([NotNull] IProjectMark projectMark, [NotNull] IBuildTool buildTool, [CanBeNull] DotNetCoreToolset dotNetCoreToolset)
    {
      yield return new ProjectLoadError(projectMark, Strings.ErrorDuringLoadingProject_Text);
      
      yield return new ProjectLoadWarning(projectMark, Strings.WarningDuringLoadingProject_Text);
      
      yield return new ProjectConfigurationValidator.NoSolutionConfigurationDiagnostic(projectMark);
      
      yield return new ProjectConfigurationValidator.NoProjectConfigurationDiagnostic(projectMark, new SolutionConfigurationAndPlatform("Debug", "AnyCPU"));
      
      yield return new ProjectConfigurationValidator.InvalidProjectConfigurationDiagnostic(projectMark, new SolutionConfigurationAndPlatform("Debug", "AnyCPU"));
      
      yield return new ProjectFileToolsetValidator.ToolsetDiagnostic(projectMark, "14.0", "16.0");
      
      yield return new ProjectImportsValidator.MissingProjectImportDiagnostic(projectMark, VirtualFileSystemPath.Parse("Feature.targets", InteractionContext.SolutionContext));

      // The load error carries the project's full file path, so each project's MSBuild error
      // points at its own file.
      yield return new MsBuildProjectLoadError(projectMark, new RdLoadError(new RdMsBuildUserMessage(Strings.TheProjectFileParsingError_Text), null, null, projectMark.Location.FullPath, 1, 1, "MSB0001"));

      // This differs from the entry above only in its text and in passing target and task names
      // instead of nulls.
      yield return new MsBuildProjectLoadWarning(projectMark, new RdLoadError(new RdMsBuildUserMessage(Strings.TheTargetExecutionError_Text), "<TargetName>", "<TaskName>", projectMark.Location.FullPath, 1, 1, "MSB0001"));

      yield return new NoMsBuildConnectionError(projectMark, buildTool);
      
      yield return new NoMsBuildStartupError(projectMark, buildTool);
      
      yield return new NoMsBuildToolsError(projectMark);
      
      yield return new DotNetRuntimeValidator.DotNetCoreNotFoundDiagnostic(projectMark);
      
      yield return new WorkloadsValidator.MissingWorkloadDiagnostic(projectMark, new List<string> {"maui-ios", "maui-android"});
      
      yield return new MissingDependencyValidator.MissingDependencyDiagnostic(projectMark);
      
      yield return new MonoRuntimeValidator.MonoNotFoundDiagnostic(projectMark);

      // This uses the same RdLoadError shape as the MSBuild errors above, but with a literal
      // message and its own code.
      yield return new MsBuildUnsupportedNetSdkDiagnostic(projectMark, 
              new RdLoadError(new RdMsBuildUserMessage("The current .NET SDK does not support targeting .NET 6.0. Either target .NET 5.0 or lower, or use a version of the .NET SDK that supports "), null, null, projectMark.Location.FullPath, 1, 1, "NETSDK1045"));

      yield return new MsBuildVersionValidator.MsBuildVersionDiagnostic(projectMark, buildTool);
      
      yield return new NetFrameworkAnalyzer.ClientProfileDiagnostic(projectMark);
      
      yield return new NetFrameworkAnalyzer.TargetFrameworkDiagnostic(projectMark, TargetFrameworkId.Create("net40", null));
      
      yield return new NodeJsTargetsAnalyzer.NodeJsTargetsDiagnostic(projectMark);

      yield return new ProjectModel.Uwp.Diagnostic.UwpNotFoundDiagnostic(projectMark);
      
      yield return new ProjectModel.Uwp.Diagnostic.UwpNotSupportedDiagnostic(projectMark);
      

      yield return new XamarinSdkNotFoundDiagnostic(projectMark);
      
      yield return new XamarinSdkWithXCodeValidator.Diagnostic(projectMark, TargetFrameworkId.Create("net6.0-ios", null), Version.Parse("10.0"), new XCodeInstallation(FileSystemPath.Parse("/applications/xcode"), Version.Parse("9.0"), null, true));
      
      yield return new AndroidJavaValidator.InvalidJdkDiagnostic(projectMark);
      
      yield return new AndroidSdkValidator.AndroidSdkNotFoundDiagnostic(projectMark);
      
      yield return new AndroidSdkValidator.AndroidApiLevelNotFoundDiagnostic(projectMark);
      
      // Two XCode entries are yielded, one with a null path and one with a path, so both forms of
      // the diagnostic are produced.
      yield return new XCodeValidator.XCodeDiagnostic(null);
      
      yield return new XCodeValidator.XCodeDiagnostic("/Applications/xcode.app");

      // These solution-toolset entries take no project mark, so identical copies are yielded once
      // for every project.
      yield return new SolutionToolsetDiagnostic.UnsupportedDotNetSdkDiagnostic(Version.Parse("1.0"));
      
      yield return new SolutionToolsetDiagnostic.MsBuildIncompatibleWithDotNetSdkDiagnostic(NuGetVersion.Parse("5.0.0"), Version.Parse("16.0"), Version.Parse("15.5"));

      var dotnetcli = dotNetCoreToolset?.Cli;
      // This entry is yielded only when a toolset exists and has a CLI. Without one, each project
      // gets one entry fewer.
      if (dotnetcli != null)
      {
        yield return new SolutionToolsetDiagnostic.UnableToLocateDotNetSdkDiagnostic(dotnetcli, new GlobalJsonModel(NuGetVersion.Parse("5.0.0"), true, GlobalJsonRollForwardPolicy.Major));
      }
      
      // Holds a single duplicate-reference record built from literal values.
      yield return new DuplicateReferencesAnalyzer.DuplicateReferencesDiagnostic(projectMark, new[]
      {
        new DuplicateReferencesAnalyzer.DuplicateReferenceData("MyReference, Version=1.0.0.0", 2, 1)
      });
    }
  }
}
