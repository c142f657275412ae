/*
 * Runs ASP.NET Core scaffolding for a project and works out which generated files to open and
 * refresh afterwards. RunScaffoldingAsync takes these steps in order: it opens an output session,
 * installs the NuGet packages the generator needs, builds the project, makes sure the code
 * generator tool matches the installed design package version, and then calls a caller-supplied
 * action that produces the item. The Add* methods are such actions: each wraps one generator
 * command and runs it on a background task tied to the lifetime. GetPathToOpen and
 * GetPathsToRefresh map an item kind and name to generated file or folder paths, which callers
 * pass into RunScaffoldingAsync. The two install flags are read when packages are chosen, so they
 * must be set before RunScaffoldingAsync runs. Failures up to and inside the scaffolding action
 * come back as errors on the returned result; cancellation raised during the build wait or by the
 * action is not caught here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.ComponentModel;
using JetBrains.Application.Progress;
using JetBrains.Util.Concurrency.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Area;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Identity;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.View;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Scaffolding
{
  /// <summary>
  /// One instance is bound to the project given to the constructor: its code generator tool,
  /// lifetime, progress indicator and protocol session model are shared by every call made on the
  /// instance.
  /// </summary>
  public class ScaffoldingItemsGenerator
  {
    /// <summary>
    /// Used for interrupt checks between steps, for the visible step text, and as the cancellation
    /// signal while waiting for the build.
    /// </summary>
    private readonly IProgressIndicator myProgressIndicator;
    /// <summary>
    /// Created for the constructor's project, so generator commands and tool install and uninstall
    /// run against that project even when a different project is passed to a method.
    /// </summary>
    private readonly AspNetCodeGeneratorTool myAspNetCodeGeneratorTool;
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    /// <summary>
    /// Taken from the solution's protocol model; RunScaffoldingAsync starts and shows its generator
    /// session to stream console output.
    /// </summary>
    private readonly ScaffoldingItemModel myScaffoldingModel;
    /// <summary>
    /// Read by RunScaffoldingAsync when it asks the tool which NuGet packages are required; true by
    /// default.
    /// </summary>
    public bool InstallEntityFrameworkNuGetPackages { get; set; }
    /// <summary>
    /// Read alongside the Entity Framework flag when required packages are chosen; false by
    /// default.
    /// </summary>
    public bool InstallSqliteNuGetPackages { get; set; }

    public ScaffoldingItemsGenerator(Lifetime lifetime, IProject project, IProgressIndicator progressIndicator)
    {
      myProgressIndicator = progressIndicator;
      myAspNetCodeGeneratorTool = new AspNetCodeGeneratorTool(project);
      myLifetime = lifetime;
      myLogger = Logger.GetLogger<ScaffoldingItemsGenerator>();
      // The model comes from the solution rather than the project, so scaffolding runs in the same
      // solution use the same generator session object.
      myScaffoldingModel = project.GetSolution().GetProtocolSolution().GetScaffoldingItemModel();
      // EntityFramework packages are installed by default
      InstallEntityFrameworkNuGetPackages = true;
      InstallSqliteNuGetPackages = false;
    }
    
    /// <summary>
    /// Each failing step adds one error to the result and returns at once, skipping the later
    /// steps. The result already holds pathToOpen and pathsToRefresh from its construction, so
    /// callers must check it for errors before acting on those paths.
    /// </summary>
    public async Task<ScaffoldingItemResult> RunScaffoldingAsync(IProject project, ScaffoldedItemKind scaffoldedItemKind, [CanBeNull]string pathToOpen, [NotNull]List<string> pathsToRefresh, [NotNull] Func<Task<RunDotNetCommandResult>> scaffoldingAction)
    {
      // The paths are stored up front, which means they travel with the result on both success and
      // failure.
      var scaffoldingResult = new ScaffoldingItemResult(pathToOpen, pathsToRefresh);
      var scaffoldingSession = myScaffoldingModel.ScaffoldingGeneratorSession;
      var generatorOutput = new ScaffoldingItemOutput(scaffoldingSession);
      
      // The session is started with the project's full path so that the client side can create the
      // output console for it.
      scaffoldingSession.Start.Fire(new RdScaffoldingSessionContext(project.Location.FullPath));
      // Wait for a little while for a session to be created. Output can be empty if we can't create a session, so ignore the result.
      var sessionCreatedNotNull = await myScaffoldingModel.ScaffoldingGeneratorSession.Initialized.NextNotNullValueAsync(myLifetime);
      // A missing session only matters for output, so the run continues either way and only a
      // trace message is written.
      if (!sessionCreatedNotNull && myLogger.IsTraceEnabled()) myLogger.Trace("Scaffolding session is not created. Ignore the console output.");
      
      // Check and install NuGet dependencies required to use aspnetcodegenerator
      myProgressIndicator.CheckForInterrupt();
      // Each step checks for interrupt first, so a cancel from the user stops the run at the next
      // step boundary.
      myProgressIndicator.CurrentItemText = Strings.CheckAndInstallNuGetPackages_Text;
      generatorOutput.WriteMessage($"Start checking required NuGet packages...");
      // The set of required packages depends on the item kind and on the two install flags. For
      // example, an Entity Framework controller with InstallSqliteNuGetPackages left false would
      // not ask for the Sqlite provider.
      var requiredNuGetPackageIds = myAspNetCodeGeneratorTool.GetRequiredNuGetPackageIds(scaffoldedItemKind, InstallEntityFrameworkNuGetPackages, InstallSqliteNuGetPackages);
      var operationResult = await myAspNetCodeGeneratorTool.InstallRequiredNuGetPackages(project, requiredNuGetPackageIds);
      var installOperationResult = operationResult.OperationResult;
      // Notify user if any installed NuGet package version doesn't match minimum required
      var resultsWithWarnings = installOperationResult.Where(installResult => installResult.IsInstalled && installResult.InstalledPackageVersion != null).AsArray();
      if (resultsWithWarnings.Any())
      {
        var resultMessage = new StringBuilder();
        resultMessage.AppendLine($"Versions of some installed NuGet packages in '{project.Name}' do not match versions required for generator tool");
        generatorOutput.WriteWarning($"Versions of some installed NuGet packages in '{project.Name}' do not match versions required for generator tool");
        foreach (var result in resultsWithWarnings)
        {
          var resultString = $" - '{result.PackageId}' installed: {result.InstalledPackageVersion}, " + 
                              $"required: {result.PackageVersion}";
          resultMessage.AppendLine(resultString);
          generatorOutput.WriteWarning(resultString);
        }
        // The collected text goes to the trace log, while each line has already been written to
        // the output session.
        myLogger.Trace(resultMessage.ToString());
      }
      // Check NuGet packages install operation for errors
      var resultsWithErrors = installOperationResult.Where(installResult => installResult.InstallOperationResult?.Errors.Count > 0).AsArray(); 
      // Only the first failing package's errors are reported, joined with "; ". A result with no
      // InstallOperationResult makes the null-conditional comparison false, so it is never counted
      // as failed.
      if (resultsWithErrors.Any()) {
        // The empty-list fallback keeps Join from receiving null. It cannot normally be hit,
        // because the filter above only keeps entries with errors.
        var errors = resultsWithErrors.First().InstallOperationResult?.Errors ?? new List<string>() ; 
        scaffoldingResult.AddError("Install code generator NuGet package failed: " + errors.Join("; "));
        return scaffoldingResult;
      }

      // Build project before scaffold any item. This is required to create a design-time build, that will be used to scaffolding an item
      myProgressIndicator.CheckForInterrupt();
      // The build produces the state the generator tool reads, so scaffolding cannot start until
      // the build succeeds.
      myProgressIndicator.CurrentItemText = string.Format(Strings.BuildingProject__Text, project.Name.NON_LOCALIZABLE());
      generatorOutput.WriteMessage($"Building project '{project.Name}'...");
      var solutionBuilder = (project.GetComponent<ISolutionBuilder>());
      var buildProjectRequest = CreateProjectBuildRequest(project, solutionBuilder);
      // This either returns when the build reports Finished or throws OperationCanceledException
      // when the progress indicator is interrupted; that exception propagates out of
      // RunScaffoldingAsync.
      await WaitForBuildCompletedAsync(myLifetime, solutionBuilder, buildProjectRequest, myProgressIndicator);
      // HasErrors is read only after the wait, once the build has reached a Finished state.
      if (buildProjectRequest.HasErrors.Value) {
        scaffoldingResult.AddError("Project build has finished with errors");
        return scaffoldingResult;
      }
      // The output session is shown only after a successful build, so a failed install or build
      // never brings the console forward.
      scaffoldingSession.Show.Fire();
 
      // The build can reload the project model, so the project is checked again before scaffolding
      // touches it.
      if (!project.IsValid()) {
        scaffoldingResult.AddError("Project is not valid after building before item scaffold step.");
        return scaffoldingResult;
      }

      myProgressIndicator.CheckForInterrupt();
      myProgressIndicator.CurrentItemText = Strings.CheckAndInstallCodeGenerationTool_Text;
      generatorOutput.WriteMessage($"Check and install Code Generation tool...");
      // IMPORTANT NOTE: we're install exactly 'Microsoft.VisualStudio.Web.CodeGeneration.Design' package because its dependencies will be automatically restored (like `aspnetcodegenerator`)
      var codeGeneratorToolVersion =
        installOperationResult.FirstOrDefault(package =>
          package.PackageId == "Microsoft.VisualStudio.Web.CodeGeneration.Design")?.PackageVersion?.OriginalVersion;
      // The tool version is taken from the install results of the
      // Microsoft.VisualStudio.Web.CodeGeneration.Design package. If that package was not in the
      // required set, or it has no version, the run stops here.
      if (codeGeneratorToolVersion == null) {
        scaffoldingResult.AddError("Failed to 'Microsoft.VisualStudio.Web.CodeGeneration.Design' NuGet package.");
        return scaffoldingResult;
      }
      // This checks for the exact version that matches the design package; the parameterless
      // overload below checks for any version.
      var isToolInstalled = await myAspNetCodeGeneratorTool.IsInstalledAsync(myLifetime, codeGeneratorToolVersion);
      var fileSystemPath = FileSystemPath.TryParse(myAspNetCodeGeneratorTool.ToolPath);
      // A reinstall is triggered when the matching version is not reported as installed, or when
      // the tool's path is empty or points to no existing file.
      if (!isToolInstalled || fileSystemPath.IsEmpty || !fileSystemPath.ExistsFile) {
        // An installed tool of some other version is removed first, and a failed uninstall ends
        // the run before any install is attempted.
        if (await myAspNetCodeGeneratorTool.IsInstalledAsync(myLifetime)) {
          var uninstallResult = await myAspNetCodeGeneratorTool.UninstallAsync(myLifetime);
          if (!uninstallResult.IsSuccess) {
            scaffoldingResult.AddError($"Uninstall previous Code Generator tool version has finished with error: {uninstallResult.Error}");
            return scaffoldingResult;
          }
        }

        var installResult = await myAspNetCodeGeneratorTool.InstallAsync(myLifetime, codeGeneratorToolVersion);
        if (!installResult.IsSuccess) {
          // Some failures only print to standard output, so Output is reported when Error is
          // empty.
          var error = installResult.Error.IsNullOrEmpty() ? installResult.Output : installResult.Error;
          scaffoldingResult.AddError("Install Code Generator tool error: " + error);
          return scaffoldingResult;
        }
      }

      // Scaffold selected item
      myProgressIndicator.CheckForInterrupt();
      myProgressIndicator.CurrentItemText = string.Format(Strings.StartScaffolding__Text, scaffoldedItemKind);
      generatorOutput.WriteMessage($"Start scaffolding '{scaffoldedItemKind}'...");
      // Only the scaffolding action is inside this try, so exceptions from earlier steps are not
      // turned into result errors.
      try {
        var resultScaffolding = await scaffoldingAction.Invoke();
        if (!resultScaffolding.IsSuccess) {
          scaffoldingResult.AddError("Scaffold item command has finished with error: " + resultScaffolding.Error);
          return scaffoldingResult;
        }

        // Handle correct operation finish
        generatorOutput.WriteMessage($"{Environment.NewLine}Scaffolding succeeded");
        // The progress indicator is stopped only on success; the error paths leave it running for
        // the caller.
        myProgressIndicator.Stop();
      }
      catch (Exception e) when (!e.IsOperationCanceled()) {
        scaffoldingResult.AddError($"Scaffold item command has failed with exception: {e.Message}");
        return scaffoldingResult;
      }
      return scaffoldingResult;
    }
    
    /// <summary>
    /// Builds only this one project with the Build target. Output is at diagnostic verbosity, error
    /// prompts and the visual shell are turned off, and the build runs out of process.
    /// </summary>
    private SolutionBuilderRequest CreateProjectBuildRequest(IProject project, ISolutionBuilder solutionBuilder)
    {
      var targets = JetBrains.ProjectModel.Features.SolutionBuilders.BuildSessionTarget.Build;
      var projects = new[] { project };
      var silentMode = SolutionBuilderRequestSilentMode.None;
      var advancedSettings = new SolutionBuilderRequestAdvancedSettings
      (
        null, // We don't need to show toolset from outside
        false,
        false,
        null,
        unquoteMetaCharsFilenames: false,
        outputVerbosityLevel: LoggerVerbosityLevel.Diagnostic,
        promptForErrors: false,
        useVisualShellService: false,
        runOutOfProcess: true
      );
      return solutionBuilder.CreateBuildRequest(targets, projects, silentMode, advancedSettings);
    }

    /// <summary>
    /// Completes when the request's state gains the Finished flag, and throws
    /// OperationCanceledException if the indicator reports an interrupt first. It does not check
    /// build errors; RunScaffoldingAsync does that afterwards.
    /// </summary>
    private async Task WaitForBuildCompletedAsync(Lifetime lifetime, ISolutionBuilder solutionBuilder, SolutionBuilderRequest buildProjectRequest, IProgressIndicator indicator)
    {
      // The nested lifetime scopes both the state subscription and the completion source, so
      // disposing it in finally drops the subscription however the wait ends.
      var buildCompleteLifetimeDef = lifetime.CreateNested();
      try {
        var completionSource = buildCompleteLifetimeDef.Lifetime.CreateTaskCompletionSource<BuildRunState>();
        // The handler is attached before ExecuteBuildRequest so a Finished transition raised
        // during execution cannot be missed.
        buildProjectRequest.State.Change.Advise(buildCompleteLifetimeDef.Lifetime, state => {
          // BuildRunState is tested as flags, so any new state that includes the Finished bit
          // completes the wait, whatever other bits are set.
          if (!state.HasNew || !((state.New & BuildRunState.Finished) == BuildRunState.Finished)) return;
          // TrySetResult makes later Finished notifications harmless once the task has completed.
          completionSource.TrySetResult(state.New);
        });
        solutionBuilder.ExecuteBuildRequest(buildProjectRequest);
        var waitForInterruptAsyncTask = TaskUtil.WaitForInterruptAsync(indicator.ToCheckForInterruptFunc());
        var firstCompleteTask = await Task.WhenAny(completionSource.Task, waitForInterruptAsyncTask);
        // Reaching this line means the interrupt check fired before the build finished; the build
        // request itself is not cancelled here.
        if (firstCompleteTask == waitForInterruptAsyncTask) throw new OperationCanceledException("Build project before scaffolding operation has been canceled.");
      }
      finally {
        buildCompleteLifetimeDef?.Dispose();
      }
    }

    /// <summary>
    /// Runs the area generator on a background task, then registers the folders now on disk under
    /// the project's Areas directory in the project model. The generator result is returned whether
    /// or not it succeeded, and folder registration is attempted either way.
    /// </summary>
    public Task<RunDotNetCommandResult> AddMvcArea([NotNull]IProject project, string name)
    {
      return myLifetime.StartBackgroundAsync(async () =>
      {
        var generateResult = myAspNetCodeGeneratorTool.GenerateItem(new AddMvcArea(project, name));
        // Add folders to solution files structure using CreateTransactionCookie extension method for ISolution
        var solution = project.GetSolution();
        // Project model changes are made under the main read lock, inside a transaction that
        // commits when the cookie is disposed.
        await myLifetime.StartMainRead(() =>
        {
          using(var cookie = solution.CreateTransactionCookie(DefaultAction.Commit, "Add Scaffolded MVC Area folders")){
            // The walk starts at Areas next to the project file and covers every subdirectory
            // found there, including ones that existed before this run.
            AddGeneratedFoldersRecursively(cookie, project, project.ProjectFileLocation.Parent / "Areas");
          }
        });
        return generateResult;
      });
    }

    /// <summary>
    /// This method and the other one-line Add* methods share the same shape: they build a single
    /// command object from the arguments and run the tool's synchronous GenerateItem on a
    /// background task owned by myLifetime, with no project model changes afterwards.
    /// </summary>
    public Task<RunDotNetCommandResult> AddMvcControllerEmptyAction([NotNull]IProject project, string name, IProjectFolder location, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddMvcControllerEmpty(project, name, location, bootstrapVersionMajor)));
    }

    public Task<RunDotNetCommandResult> AddMvcControllerReadWriteActions([NotNull]IProject project, string name, IProjectFolder location, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddMvcControllerReadWriteActions(project, name, location, bootstrapVersionMajor)));
    }

    public Task<RunDotNetCommandResult> AddApiControllerEmptyActions([NotNull]IProject project, string name, IProjectFolder location, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddApiControllerEmpty(project, name, location, bootstrapVersionMajor)));
    }

    public Task<RunDotNetCommandResult> AddApiControllerReadWriteActions([NotNull]IProject project, string name, IProjectFolder location, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddApiControllerReadWriteActions(project, name, location, bootstrapVersionMajor)));
    }
    
    /// <summary>
    /// The model and data context classes are passed as strings to the command; GetPathsToRefresh
    /// expects the context's file under the project's Data folder.
    /// </summary>
    public Task<RunDotNetCommandResult> AddApiControllerEntityFramework([NotNull]IProject project, string name, IProjectFolder location, string modelClass, string dataContextClass, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() =>
        myAspNetCodeGeneratorTool.GenerateItem(new AddApiControllerEntityFramework(project, name, location, modelClass, dataContextClass, bootstrapVersionMajor)));
    }

    /// <summary>
    /// The view options only reach the generator command; GetPathsToRefresh needs generateViews
    /// passed again separately to include the Views folder.
    /// </summary>
    public Task<RunDotNetCommandResult> AddMvcControllerEntityFramework([NotNull]IProject project, string name, IProjectFolder location, string modelClass, string dataContextClass, bool generateViews, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddMvcControllerEntityFramework(project, name, location, modelClass, dataContextClass, generateViews, referenceScriptLibraries, useLayoutPage, layoutPage, bootstrapVersionMajor)));
    }

    /// <summary>
    /// Takes a RazorPageTemplate plus optional model and context classes; GetPathToOpen opens the
    /// .cshtml named after the view.
    /// </summary>
    public Task<RunDotNetCommandResult> AddMvcView([NotNull]IProject project, string name, IProjectFolder location, RazorPageTemplate template, string modelClass, string dataContextClass, bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddMvcView(project, name, location, template, modelClass, dataContextClass, createAsPartialView, referenceScriptLibraries, useLayoutPage, layoutPage)));
    }

    public Task<RunDotNetCommandResult> AddRazorPage([NotNull]IProject project, string name, IProjectFolder location, bool generatePageModel, bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddRazorPage(project, name, location, generatePageModel, createAsPartialView, referenceScriptLibraries, useLayoutPage, layoutPage, bootstrapVersionMajor)));
    }

    public Task<RunDotNetCommandResult> AddRazorPageEntityFramework([NotNull]IProject project, string name, IProjectFolder location, RazorPageTemplate template, string modelClass, string dataContextClass, bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddRazorPageEntityFramework(project, name, location, template, modelClass, dataContextClass, createAsPartialView, referenceScriptLibraries, useLayoutPage, layoutPage, bootstrapVersionMajor)));
    }

    /// <summary>
    /// This one takes no item name; GetPathToOpen opens Index.cshtml.cs in the chosen location for
    /// this kind.
    /// </summary>
    public Task<RunDotNetCommandResult> AddRazorPageEntityFrameworkCrud([NotNull]IProject project, IProjectFolder location, string modelClass, string dataContextClass, bool createAsPartialView, bool referenceScriptLibraries, bool useLayoutPage, string layoutPage, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddRazorPageEntityFrameworkCrud(project, location, modelClass, dataContextClass, createAsPartialView, referenceScriptLibraries, useLayoutPage, layoutPage, bootstrapVersionMajor)));
    }

    /// <summary>
    /// filesToOverride and overrideExistingFiles are passed straight to the command; which Identity
    /// files exist is decided by the generator.
    /// </summary>
    public Task<RunDotNetCommandResult> AddIdentity([NotNull]IProject project, string layoutPage, bool overrideExistingFiles, string[] filesToOverride, string dataContextClass, bool useSqlite, string userClass, bool useDefaultUI, int bootstrapVersionMajor)
    {
      return myLifetime.StartBackground(() => myAspNetCodeGeneratorTool.GenerateItem(new AddIdentity(project, layoutPage, overrideExistingFiles, filesToOverride, dataContextClass, useSqlite, userClass, useDefaultUI, bootstrapVersionMajor)));
    }

    /// <summary>
    /// Walks a directory tree depth first, turning each directory into a project folder. A
    /// directory the transaction may add becomes a new folder; otherwise an existing non-linked
    /// subfolder with that name is reused. For example Areas/Admin/Controllers on disk yields
    /// Areas, then Admin under it, then Controllers under that.
    /// </summary>
    private void AddGeneratedFoldersRecursively(IProjectModelTransactionCookie cookie, IProjectFolder parent, VirtualFileSystemPath entry) {
      // Skip path adding if path is an externally defined folder or temporarily excluded folder (e.g. disabled by .aspignore)
      var folder = cookie.CanAddFolder(parent, entry.Name, entry, out _)
                     ? cookie.AddFolder(parent, entry.Name)
                     : parent.GetNotLinkedSubFolder(entry.Name);
      // When a directory can neither be added nor found, its whole subtree is skipped.
      if (folder == null) return;
      foreach (var child in folder.Location.GetChildDirectories()) {
        AddGeneratedFoldersRecursively(cookie, folder, child);
      }
    }

    /// <summary>
    /// Returns null for kinds with no case here, such as AddRazorPage's kind if it is not one of
    /// those listed, so callers must accept a null path.
    /// </summary>
    public string GetPathToOpen(
      [NotNull] IProject project,
      ScaffoldedItemKind itemKind,
      [NotNull] string itemName,
      [NotNull] FileSystemPath itemLocation,
      bool isGeneratePageModelClass = false)
    {
      string pathToOpen = null;
      switch (itemKind) {
        case ScaffoldedItemKind.MvcControllerEmpty:
        case ScaffoldedItemKind.MvcControllerReadWrite:
        case ScaffoldedItemKind.ApiControllerEmpty:
        case ScaffoldedItemKind.ApiControllerReadWrite: {
          // The Controller suffix is added only when it is missing: "Home" gives HomeController.cs
          // and "HomeController" stays HomeController.cs.
          var controllerName = itemName.EndsWith("Controller") ? itemName : itemName + "Controller";
          pathToOpen = itemLocation.Combine($"{controllerName}.cs").FullPath;
          break;
        }

        case ScaffoldedItemKind.MvcAreaFull:
        case ScaffoldedItemKind.NetCore3Identity:
          // For areas and Identity a readme in the project root is opened instead of a generated
          // source file.
          pathToOpen = (project.Location / "ScaffoldingReadMe.txt").FullPath;
          break;

        case ScaffoldedItemKind.MvcControllerEntityFramework:
        case ScaffoldedItemKind.ApiControllerEntityFramework: {
          // For Entity Framework controllers the name is used exactly as given, with no Controller
          // suffix added.
          pathToOpen = itemLocation.Combine(itemName + ".cs").FullPath;
          break;
        }

        case ScaffoldedItemKind.MvcView: {
          pathToOpen = itemLocation.Combine(itemName + ".cshtml").FullPath;
          break;
        }

        case ScaffoldedItemKind.RazorPageEntityFramework:
        case ScaffoldedItemKind.NetCore3RazorPageEntityFramework: {
          // With a page model class the code-behind .cshtml.cs opens; otherwise the markup file
          // opens.
          if (isGeneratePageModelClass) {
            pathToOpen = itemLocation.Combine(itemName + ".cshtml.cs").FullPath;
          }
          else {
            pathToOpen = itemLocation.Combine(itemName + ".cshtml").FullPath;
          }
          break;
        }
        case ScaffoldedItemKind.NetCore3RazorPagesEntityFrameworkCrud: {
          pathToOpen = itemLocation.Combine("Index.cshtml.cs").FullPath;
          break;
        }
      }

      return pathToOpen;
    }

    /// <summary>
    /// Builds a list of files and directories that the scaffold is expected to create or change.
    /// Optional flags add extra paths only for the kinds that read them, and kinds without a case
    /// return an empty list.
    /// </summary>
    public List<string> GetPathsToRefresh(
      [NotNull] IProject project,
      ScaffoldedItemKind itemKind,
      [NotNull] string itemName,
      [NotNull] FileSystemPath itemLocation,
      bool isGenerateViews = false,
      [CanBeNull] string dataContextClassName = null,
      bool isGenerateRazorPageModelClass = false,
      bool isRazorPageReferenceScriptLibraries = false,
      [CanBeNull] string layoutPagePath = null
      ) {
      var paths = new List<string>();
      switch (itemKind) {
        case ScaffoldedItemKind.ApiControllerEmpty:
        case ScaffoldedItemKind.ApiControllerReadWrite:
        case ScaffoldedItemKind.MvcControllerEmpty:
        case ScaffoldedItemKind.MvcControllerReadWrite: {
          // Reuses GetPathToOpen so the Controller suffix rule is the same in both places.
          paths.Add(GetPathToOpen(project, itemKind, itemName, itemLocation));
          break;
        }

        case ScaffoldedItemKind.MvcAreaFull: {
          // The whole area directory is refreshed rather than single files.
          paths.Add((project.Location/"Areas"/itemName).FullPath);
          break;
        }

        case ScaffoldedItemKind.MvcControllerEntityFramework: {
          paths.Add((itemLocation/(itemName + ".cs")).FullPath);
          if (dataContextClassName != null) {
            // Only the short name of the context type is used: "MyApp.Data.AppDbContext" becomes
            // Data/AppDbContext.cs under the project root, whatever namespace was given.
            var dataContextName = new ClrTypeName(dataContextClassName);
            paths.Add((project.Location/"Data"/(dataContextName.ShortName + ".cs")).FullPath);
          }

          if (isGenerateViews) {
            const string controllerString = "Controller";
            // The trailing Controller is removed to find the views folder, so "ProductsController"
            // maps to Views/Products; a name without the suffix is used as is.
            var itemNameWithoutController = itemName.EndsWith(controllerString) ? itemName.Substring(0, itemName.Length - controllerString.Length) : itemName;
            paths.Add((project.Location/"Views"/itemNameWithoutController).FullPath);
          }

          break;
        }

        case ScaffoldedItemKind.ApiControllerEntityFramework: {
          paths.Add((itemLocation / (itemName + ".cs")).FullPath);
          if (dataContextClassName != null) {
            var dataContextName = new ClrTypeName(dataContextClassName);
            paths.Add((project.Location / "Data" / (dataContextName.ShortName + ".cs")).FullPath);
          }

          break;
        }

        case ScaffoldedItemKind.MvcView: {
          paths.Add((itemLocation / (itemName + ".cshtml")).FullPath);
          if (dataContextClassName != null) {
            var dataContextName = new ClrTypeName(dataContextClassName);
            paths.Add((project.Location / "Data" / (dataContextName.ShortName + ".cs")).FullPath);
          }

          break;
        }

        // Unlike the NetCore3 variant below, this kind adds no data context file and no validation
        // scripts partial.
        case ScaffoldedItemKind.RazorPageEntityFramework: {
          paths.Add((itemLocation / (itemName + ".cshtml")).FullPath);
          if (isGenerateRazorPageModelClass) {
            paths.Add((itemLocation / (itemName + ".cshtml.cs")).FullPath);
          }

          break;
        }

        case ScaffoldedItemKind.NetCore3RazorPageEntityFramework: {
          paths.Add((itemLocation / (itemName + ".cshtml")).FullPath);
          if (dataContextClassName != null) {
            var dataContextName = new ClrTypeName(dataContextClassName);
            paths.Add((project.Location / "Data" / (dataContextName.ShortName + ".cs")).FullPath);
          }

          if (isGenerateRazorPageModelClass) {
            paths.Add((itemLocation / (itemName + ".cshtml.cs")).FullPath);
          }

          if (isRazorPageReferenceScriptLibraries) {
            // The shared validation partial is refreshed only when script libraries are
            // referenced.
            paths.Add((project.Location/"Pages"/"_ValidationScriptsPartial.cshtml").FullPath);
          }

          break;
        }

        case ScaffoldedItemKind.NetCore3RazorPagesEntityFrameworkCrud: {
          const string createString = ".cshtml";
          const string createModelString = ".cshtml.cs";
          // createString and createModelString are the two file extensions, applied to the five
          // CRUD page names, which gives ten files in total.
          paths.AddItems((itemLocation/("Create" + createString)).FullPath, 
            (itemLocation/("Create" + createModelString)).FullPath, 
            (itemLocation/("Edit" + createString)).FullPath, 
            (itemLocation/("Edit" + createModelString)).FullPath, 
            (itemLocation/("Details" + createString)).FullPath,
            (itemLocation/("Details" + createModelString)).FullPath,
            (itemLocation/("Delete" + createString)).FullPath,
            (itemLocation/("Delete" + createModelString)).FullPath,
            (itemLocation/("Index" + createString)).FullPath,
            (itemLocation/("Index" + createModelString)).FullPath);

          if (dataContextClassName != null) {
            var dataContextName = new ClrTypeName(dataContextClassName);
            paths.Add((project.Location / "Data" / (dataContextName.ShortName + ".cs")).FullPath);
          }

          break;
        }

        case ScaffoldedItemKind.NetCore3Identity: {
          // The generated Identity area folder is always refreshed; the layout folder is added
          // only when a layout path was supplied.
          paths.AddItems((project.Location/"Areas"/"Identity").FullPath);
          
          if (!layoutPagePath.IsNullOrEmpty()) {
            // A path starting with "~" is treated as relative to the project: the tilde is
            // dropped, "/" becomes the platform separator, and the parent directory of the layout
            // file is refreshed. For example "~/Views/Shared/_Layout.cshtml" leads to the
            // project's Views/Shared folder.
            if (layoutPagePath.StartsWith("~")) {
              var relativePath = RelativePath.TryParse(layoutPagePath.Substring(1).Replace("/", FileSystemDefinition.GetPathSeparator(InteractionContext.SolutionContext)));
              // An unparsable relative path comes back empty and is skipped, so no bogus folder is
              // added.
              if (!relativePath.Equals(RelativePath.Empty)) {
                paths.Add((project.Location.Combine(relativePath).Parent).FullPath);
              }
            }
            else {
              // Any other value is parsed as a file system path, and its parent directory is
              // refreshed when parsing succeeds.
              var layoutFilePath = FileSystemPath.TryParse(layoutPagePath);
              if (!layoutFilePath.Equals(FileSystemPath.Empty)) {
                paths.Add(layoutFilePath.Parent.FullPath);
              }
            }
          }
          break;
        }
      }

      return paths;
    }
  }
}
