/*
 * Builds run configuration templates from a project's launch-settings profiles. It keeps only the
 * templates and runnable projects of the launch-settings kind and matches projects by target
 * framework. It then collects the executor/profile pairs that existing configurations already
 * cover. For each profile, template and runnable project whose pair is still free, it yields one
 * template that carries the name, project path, kind, framework and profile entries.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DotNetCore;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.RunMarkers.RunConfigurationTemplateProviders;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class LaunchSettingsTemplateProvider : IRunConfigurationTemplateProvider
{
  private readonly DotNetCoreLaunchSettingsJsonProfileProvider myLaunchSettingsProvider;
  private const string LaunchSettingsTypeId = "LaunchSettings";

  public LaunchSettingsTemplateProvider(DotNetCoreLaunchSettingsJsonProfileProvider launchSettingsProvider)
  {
    myLaunchSettingsProvider = launchSettingsProvider;
  }

  public IEnumerable<GeneratedRunConfigurationTemplate> CreateRunConfigurationTemplates(IProject project, IRunMarkerHighlighting runMarkerHighlighting, IEnumerable<RunConfigurationTemplate> runAndDebugTemplate, IList<RunnableProject> runnableProjects, TargetFrameworkId? tfmId, IList<Rider.Model.RunConfiguration> existingRunConfigurations)
  {
    var launchSettingsTemplates = runAndDebugTemplate.Where(x =>
      x.CompatibleRunnableProjectKinds.Contains(CommonRunnableProjectKinds.LaunchSettings.Name)).ToList();
    // A project is kept only when SingleItem returns a non-null output whose framework equals
    // tfmId converted to its protocol form.
    var launchSettingsRunnableProjects = runnableProjects
      .Where(x => x.Kind == CommonRunnableProjectKinds.LaunchSettings)
      .Where(runnableProject =>
        runnableProject.ProjectOutputs.SingleItem(p => p.Tfm?.Equals(tfmId.ToRdTargetFrameworkInfo())==true)!=null).ToList();
    // This is a set of (executor id, profile name) pairs; the profile name is read from the
    // CustomCommandLine entry, and a null value is kept in the pair.
    var launchSettingsExistingRunConfigurations = existingRunConfigurations.OfType<RunConfigurationExt>()
      .Where(x => x.TypeId == LaunchSettingsTypeId)
      .Select(x => (x.Executor.Id, GetProfileNameFromRunConfiguration(x))).ToHashSet();

    // Without a template or a matching project, the launch-settings profiles are never read.
    if (launchSettingsTemplates.IsEmpty() || launchSettingsRunnableProjects.IsEmpty())
      return EmptyArray<GeneratedRunConfigurationTemplate>.Instance;

    // Example: two profiles, two templates and one project give 2×2×1 = 4 combinations; if one
    // (executor, profile) pair already exists, 3 templates are returned.
    return myLaunchSettingsProvider.TryGetLaunchJsonSettingsProfiles(project).Profiles
      .SelectMany(profile => launchSettingsTemplates
        .Where(templateDescriptor => !launchSettingsExistingRunConfigurations.Contains((templateDescriptor.Executor.Id, profile.Name)))
        .SelectMany(templateDescriptor =>
      launchSettingsRunnableProjects.Select(runnableProject =>
      {
        var configurationName = GenerateConfigurationName(runnableProject, profile.Name);
        return new GeneratedRunConfigurationTemplate(new RunConfigurationTemplate(templateDescriptor.Executor, templateDescriptor.TypeId, templateDescriptor.CompatibleRunnableProjectKinds, [
          new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.Name, configurationName),
          new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.Project, runnableProject.ProjectFilePath),
          new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectKind, runnableProject.Kind.Name),
          new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.TargetFramework, tfmId?.PresentableString ?? string.Empty),
          new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.LaunchSettingsProfile, profile.Name)
        ]), runnableProject, configurationName);
      }))).ToArray();
  }

  /// <summary>
  /// Example: project "Api" with profile "Api" gives "Api", and with profile "https" gives "Api:
  /// https".
  /// </summary>
  private static string GenerateConfigurationName(RunnableProject runnableProject, string profileName)
    => runnableProject.Name == profileName ? profileName : (runnableProject.Name + ": " + profileName);

  /// <summary>
  /// Returns the value of the CustomCommandLine entry, or null when there is no such entry.
  /// </summary>
  [CanBeNull]
  private static string GetProfileNameFromRunConfiguration(RunConfigurationExt runConfiguration) =>
    runConfiguration.AdditionalEntries.Where(x => x.Key == RunConfigurationEntryKey.CustomCommandLine).SingleOrFirstOrDefaultErr()?.Value;
}
