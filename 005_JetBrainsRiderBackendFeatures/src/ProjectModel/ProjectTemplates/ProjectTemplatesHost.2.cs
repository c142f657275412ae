/*
 * Serves project-template sessions and solution-file requests that arrive through a protocol
 * model. For each non-null template session, the constructor gathers template folders from the
 * session, the .NET template source and the other registered sources. It loads templates through
 * the integration and publishes either the loaded platforms or a single problem entry. The
 * session's expand command is bound to a handler that picks one expander, fills in parameters and
 * runs it in a non-cancelable UI task, then reports the project files and whether an older SDK was
 * used.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.ActivityTrackingNew;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.Application.UI.Progress;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.MsBuild;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.MsBuild;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.TemplateEngine.Abstractions;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates;

[ShellComponent]
public class ProjectTemplatesHost
{
  public const string RelativeSolutionPathParameterName = "RelativeSolutionPath";
  public const string UserParameterName = "UserName";
  /// <summary>
  /// Lists the two parameter names this host fills in itself, plus "Hosted".
  /// </summary>
  public static readonly string[] WellKnownParameters = 
  [
    RelativeSolutionPathParameterName,
    UserParameterName,
    "Hosted"
  ];

  /// <summary>
  /// Folders whose SDK is not known are grouped under this 0.0 key.
  /// </summary>
  public static readonly RdProjectTemplateSdk Unknown = new(0, 0);

  private readonly UITaskExecutor myTaskExecutor;
  private readonly MsBuildProjectReader myProjectReader;
  private readonly IReadOnlyCollection<IProjectTemplateAutoParameter> myAutoParameters;
  private readonly Application.ActivityTrackingNew.UsageStatistics myUsageStatistics;
  private readonly ProjectTemplatesUsagesCollector myUsagesCollector;
  private readonly DotNetTemplatesSdkCache myTemplatesSdkCache;

  public ProjectTemplatesHost(
    Lifetime lifetime,
    ILogger logger,
    UITaskExecutor taskExecutor,
    ProjectTemplatesModel projectTemplatesModel,
    MsBuildProjectReader projectReader,
    IEnumerable<IProjectTemplateAutoParameter> autoParameters,
    Application.ActivityTrackingNew.UsageStatistics usageStatistics,
    ProjectTemplatesUsagesCollector usagesCollector,
    DotNetTemplatesIntegration integration,
    DotNetTemplateSource dotNetTemplateSource,
    DotNetTemplatesSdkCache templatesSdkCache,
    IEnumerable<IDotNetTemplateSource> templateSources)
  {
    myTaskExecutor = taskExecutor;
    myProjectReader = projectReader;
    // Copied once so that each expansion walks the same fixed set of auto parameters.
    myAutoParameters = autoParameters.ToList();
    myUsageStatistics = usageStatistics;
    myUsagesCollector = usagesCollector;
    myTemplatesSdkCache = templatesSdkCache;
    var templateSourceList = templateSources.ToList();
    // The callback gets a lifetime tied to the current session value, so the cleanup handlers
    // registered at its end run when that session is replaced or the host lifetime ends.
    projectTemplatesModel.Session.View(lifetime, (sessionLifetime, session) =>
    {
      // No session is open, so there is nothing to load or bind.
      if (session == null) return;
      // Each SDK key maps to a set, so a folder added twice under the same key is kept once.
      var sourceFolders = new OneToSetMap<RdProjectTemplateSdk, FileSystemPath>();
      foreach (var path in session.TemplateSources.Select(x => FileSystemPath.TryParse(x.Location)))
        sourceFolders.Add(Unknown, path);

      foreach (var (sdk, paths) in dotNetTemplateSource.ProcessSession(session))
      {
        foreach (var path in paths)
          sourceFolders.Add(sdk, path);
      }
      foreach (var templateSource in templateSourceList)
      {
        foreach (var path in templateSource.GetSources(session.CreatingNewSolution))
          sourceFolders.Add(Unknown, path);
      }
      var templateExpanders = new List<IProjectTemplateExpander>();
      List<RdProjectTemplatePlatform> templatePlatformList;
      try
      {
        // Both lists are replaced only on success; after a failure the expander list stays empty,
        // so any expand request for this session returns the "does not exist anymore" result.
        var templates = integration.LoadTemplates(sourceFolders, session.CreatingNewSolution, session.UseCachedTemplates);
        templatePlatformList = templates.View.ToList();
        templateExpanders = templates.Expanders.ToList();
      }
      catch (UnauthorizedAccessException e)
      {
        // An access-denied failure gets a message asking to unlock the directory and restart, and
        // is logged silently; any other failure is logged as an error.
        templatePlatformList = BuildEngineProblemInfo(Strings.
          _NUnlockDirectoryAndRestartRiderToFix_Text.Format(e.Message.NON_LOCALIZABLE()));

        logger.LogExceptionSilently(e);
      }
      catch (Exception e)
      {
        templatePlatformList = BuildEngineProblemInfo(e.Message.NON_LOCALIZABLE());

        logger.Error(e);
      }

      // The handler captures this session's own expander list, so a later session's templates
      // cannot be expanded through it.
      session.ExpandProjectTemplate.Set(command => ExpandProjectTemplateHandler(templateExpanders, command));
      session.Templates.SetValue(templatePlatformList);
      sessionLifetime.OnTermination(integration.Cleanup);
      sessionLifetime.OnTermination(myTemplatesSdkCache.Cleanup);
    });

    projectTemplatesModel.ExpandSolutionFile.Set(ExpandSolutionFileHandler);
  }

  /// <summary>
  /// Wraps the message in one "Projects" platform with one "Templates Problem" category, so the
  /// client receives the error in place of a template list.
  /// </summary>
  private static List<RdProjectTemplatePlatform> BuildEngineProblemInfo([NotNull] string message)
  {
    return
    [
      new RdProjectTemplatePlatform("Projects",
      [
        new RdProjectTemplateCategory("Templates Problem", new RdTemplateEngineProblemMessage(message))
      ])
    ];
  }

  [NotNull]
  private RdExpandProjectTemplateResult ExpandProjectTemplateHandler(
    [NotNull] IEnumerable<IProjectTemplateExpander> templateExpanders, [NotNull] RdExpandProjectTemplateCommand command)
  {
    // The expander must match both the template id and the SDK; if none is found, the client gets
    // an error naming both, e.g. "Template X for 6.0 does not exist anymore".
    var expander = templateExpanders.SingleItem(x => x.Template.Id == command.Id && Equals(x.Template.Sdk, command.Sdk));
    if (expander == null)
      return new RdExpandProjectTemplateResult(null,
        $"Template {command.Id} for {command.Sdk.Major}.{command.Sdk.Minor} does not exist anymore");

    // Usage is recorded before expansion, so an expansion that later fails is still counted.
    myUsageStatistics.TrackActivity("ProjectTemplates", expander.Template.Id);
    myUsagesCollector.LogTemplateExpanded(expander.Template.Id);
    ExpandResult? result = null;
    ExpandException? exception = null;

    var logger = Logger.GetLogger<ProjectTemplatesHost>();
    logger.Info($"Expand project template {command.Id} for {command.Sdk.Major}.{command.Sdk.Minor}...");

    // The handler reads result and exception right after this call, so it relies on the task
    // having finished by the time ExecuteTask returns.
    myTaskExecutor.SingleThreaded.ExecuteTask(Strings.ExpandingProjectTemplate_Text, TaskCancelable.No, indicator =>
    {
      indicator.TaskName = Strings.ExpandingProjectTemplateDots_Text;
      try
      {
        var templateName = command.Name;
        var location = FileSystemPath.TryParse(command.Location);
        // Client values go in first; the relative solution path and the OS user name then
        // overwrite any client values with the same names.
        var templateParameters = command.Parameters.ToDictionary(x => x.Name, x => x.Value);
        templateParameters[RelativeSolutionPathParameterName] = command.RelativeSolutionPath;
        templateParameters[UserParameterName] = Environment.UserName;

        // Auto parameters run in order: each sees the values filled in so far, a non-null value
        // overwrites an existing entry, and null leaves the dictionary unchanged.
        foreach (var customAutoParameter in myAutoParameters)
        {
          var value = customAutoParameter.GetValue(location, templateParameters);
          if (value != null)
            templateParameters[customAutoParameter.Name] = value;
        }

        result = expander.Run(templateName, location, templateParameters, indicator);
      }
      catch (ExpandException e)
      {
        // Only ExpandException is captured here; its message becomes the error text in the result.
        exception = e;
      }
    });

    if (exception != null)
      return new RdExpandProjectTemplateResult(null, exception.Message);

    // Covers an expander that returned null without throwing.
    if (result == null)
      return new RdExpandProjectTemplateResult(null, "Internal error during template expansion");

    // Expanders other than the .NET one give a null template info; the old-SDK flag is set only
    // when the major version is above zero and the cache does not report it as the latest, so a
    // 0.x SDK is never flagged.
    var templateInfo = (expander as DotNetProjectTemplateExpander)?.TemplateInfo;
    var sdk = myTemplatesSdkCache.Get(templateInfo);
    var isUsingOldSdk = sdk.Major > 0 && !myTemplatesSdkCache.IsLatest(sdk);

    var projectFiles = result.ProjectFiles.Select(x => x.FullPath).ToList();
    var filesToOpen = result.FilesToOpen.ToList();
    var postProcessParameters = new RdPostProcessParameters(result.Reformat, result.Parameters);
    return new RdExpandProjectTemplateResult(new RdExpandProjectTemplateInfo(projectFiles, filesToOpen, result.Restore, isUsingOldSdk, postProcessParameters));
  }

  private RdExpandSolutionFileResult ExpandSolutionFileHandler(RdExpandSolutionFileCommand command)
  {
    // The name must end in ".sln" in any letter case, and the location must be an absolute path.
    Assertion.Assert(command.Name.EndsWith(".sln", StringComparison.OrdinalIgnoreCase), "Invalid solution name");
    var location = FileSystemPath.Parse(command.Location);
    location.AssertAbsolute();

    string? error = null;
    myTaskExecutor.SingleThreaded.ExecuteTask(Strings.CreatingSolutionFile_Text, TaskCancelable.No, indicator =>
    {
      try
      {
        indicator.TaskName = Strings.CollectingProjectsInformation_Text;
        // Project paths arrive as virtual paths and are resolved in the solution context.
        var projectFiles = command.ProjectFiles.Select(x => x.ParseVirtualPathSafe(InteractionContext.SolutionContext)).ToList();
        var projectDescriptors = myProjectReader.ReadProjectDefinitionDescriptors(projectFiles, null);

        indicator.TaskName = Strings.GeneratingSolutionFile_Text;
        // The file is created inside the location, e.g. location "/work" and name "App.sln" give
        // "/work/App.sln".
        var solutionFile = location.Combine(command.Name);
        var solutionFiles = command.SolutionFiles.Select(x => FileSystemPath.TryParse(x)).ToList();

        SolutionFileBuilder.Create(solutionFile, projectDescriptors, solutionFiles);
      }
      catch (Exception e)
      {
        // Any failure becomes the error text; a null error tells the client the file was created.
        error = e.Message.NON_LOCALIZABLE();
      }
    });

    return new RdExpandSolutionFileResult(error);
  }
}
