/*
 * Run keeps only the caller's parameters that the template defines, hands them to the template
 * engine's TemplateCreator with a fresh environment, and blocks until the engine finishes. A
 * failure status becomes an ExpandException. On success, the primary outputs are resolved against
 * the folder and split by extension into projects and files to open, and the post actions set the
 * restore flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Application.Notifications;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Microsoft.TemplateEngine.Abstractions;
using Microsoft.TemplateEngine.Edge.Template;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  /// <summary>
  /// Expands a .NET template into a folder through the template engine: the project files it
  /// writes are the primary outputs that are projects, the others are opened; a restore post
  /// action asks for a restore.
  /// </summary>
  public class DotNetProjectTemplateExpander : IProjectTemplateExpander
  {
    /// <summary>
    /// Used only in a comparison with each post action's ActionId, to set the restore flag of the
    /// result.
    /// </summary>
    private static readonly Guid ourRestoreActionId = new Guid("210D431B-A78B-4D2F-B762-4ED3E3EA9025");
    /// <summary>
    /// Extensions are matched ignoring case, so Api.CSPROJ counts as a project; every other primary
    /// output goes to the files to open.
    /// </summary>
    private static readonly string[] ourProjectExtensions = { ".csproj", ".vbproj", ".fsproj", ".sqlproj", ".shproj", ".proj" };

    private readonly Lifetime myLifetime;
    private readonly UserNotifications myUserNotifications;

    public DotNetProjectTemplateExpander(RdProjectTemplate template, ITemplateInfo templateInfo, Lifetime lifetime, UserNotifications userNotifications)
    {
      Template = template;
      TemplateInfo = templateInfo;
      myLifetime = lifetime;
      myUserNotifications = userNotifications;
    }

    public RdProjectTemplate Template { get; }
    public ITemplateInfo TemplateInfo { get; }

    public ExpandResult Run(string name, FileSystemPath directory, Dictionary<string, string> parameters, IProgressIndicator indicator)
    {
      if (directory == null || directory.IsEmpty)
        throw new ExpandException("No folder to expand the template into");

      var settings = DotNetTemplatesIntegration.CreateEngineEnvironmentSettings();
      // Null values and keys the template does not define are dropped. For example, with Framework
      // defined and Foo not, {Framework=net8.0, Foo=x} leaves only Framework=net8.0.
      var inputs = parameters.Where(parameter => parameter.Value != null && TemplateInfo.ParameterDefinitions.ContainsKey(parameter.Key))
        .ToDictionary(parameter => parameter.Key, parameter => parameter.Value);
      // The async call is waited on synchronously on the calling thread with no cancellation
      // token, so Run returns only after the engine has finished writing.
      var result = new TemplateCreator(settings)
        .InstantiateAsync(TemplateInfo, name, null, directory.FullPath, inputs, false, null, false, CancellationToken.None)
        .GetAwaiter().GetResult();
      if (result.Status != CreationResultStatus.Success)
        throw new ExpandException(result.ErrorMessage ?? result.Status.ToString());

      // With no creation result there are no outputs, so the result lists no projects and no files
      // to open.
      var outputs = result.CreationResult?.PrimaryOutputs.Select(output => directory.Combine(output.Path)).ToList() ?? new List<FileSystemPath>();
      var projectFiles = outputs.Where(output => ourProjectExtensions.Contains(Path.GetExtension(output.FullPath), StringComparer.OrdinalIgnoreCase)).ToList();
      var filesToOpen = outputs.Except(projectFiles).Select(output => new RdFileToOpen(output.FullPath)).ToList();
      var restore = result.CreationResult?.PostActions.Any(action => action.ActionId == ourRestoreActionId) ?? false;
      // The last list echoes the inputs actually passed, as key=value text, for example
      // Framework=net8.0.
      return new ExpandResult(projectFiles, filesToOpen, restore, false, inputs.Select(input => input.Key + "=" + input.Value).ToList());
    }
  }
}
