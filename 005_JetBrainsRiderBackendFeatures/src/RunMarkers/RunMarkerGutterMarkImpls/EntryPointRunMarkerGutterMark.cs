/*
 * Builds the menu items for an entry-point run marker in the gutter. First, it turns saved run
 * configurations for the marker's project into run items, leaving out the static-method type.
 * Next, if the host offers any templates, it asks the providers to build templates for each
 * template type. If the providers build none, it makes its own templates from the project's
 * runnable projects. Each built template becomes a create-and-run item that appears after the run
 * items.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Backend.Features.RunConfiguration;
using JetBrains.Rider.Backend.Features.RunMarkers.RunConfigurationTemplateProviders;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.UI.ThemedIcons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.RunMarkers.RunMarkerGutterMarkImpls
{
  public class EntryPointRunMarkerGutterMark : RunMarkerGutterMarkBase<RunMarkerHighlighting>
  {
    /// <summary>
    /// The run-actions icon id given to the base becomes IconId, which is passed on as the default
    /// icon for the menu items.
    /// </summary>
    public EntryPointRunMarkerGutterMark()
      : base(RunMarkersThemedIcons.RunActions.Id)
    {
    }

    protected override IEnumerable<BulbMenuItem> GetBulbMenuItems(ISolution solution,
      RunMarkerHighlighting runMarker, IHighlighter highlighter)
    {
      return GetRunEntryPointItems(solution, runMarker, highlighter,
        this.IconId, solution.GetComponent<IImmutableEnumerable<IRunConfigurationTemplateProvider>>());
    }

    /// <summary>
    /// This is an iterator, so nothing is looked up or logged until a caller enumerates the result.
    /// When the project is null, it logs an error and yields no items.
    /// </summary>
    internal static IEnumerable<BulbMenuItem> GetRunEntryPointItems(ISolution solution,
      RunMarkerHighlighting runMarker, IHighlighter highlighter, IconId defaultIconId,
      IEnumerable<IRunConfigurationTemplateProvider> runConfigurationTemplateProviders)
    {
      var project = runMarker.Project;
      if (project == null)
      {
        OurLogger.Error($"Project is null. AttributeId: {highlighter.AttributeId}");
        yield break;
      }

      var configurationHost = solution.GetComponent<RunConfigurationHost>();
      var runnableProjectFactory = solution.GetComponent<RunnableProjectFactory>();
      // Holds the executor ids of the saved configurations. Only the fallback path reads it, where
      // it skips any template whose executor already has a saved configuration.
      var usedExecutorIds = new HashSet<string>();
      var templateProviders = runConfigurationTemplateProviders.ToList();
      // A configuration matches when its parsed project file path equals the project's native file
      // location. The list is passed on to the providers below as well as being turned into menu
      // items.
      var existingRunConfigurations = configurationHost.AvailableConfigurations
        .Where(configuration =>
          FileSystemPath.TryParse(configuration.ProjectFilePath) == project.ProjectFileLocation.ToNativeFileSystemPath() &&
          configuration.TypeId != "DotNetStaticMethod")
        .ToList();

      foreach (var configuration in existingRunConfigurations)
      {
        usedExecutorIds.Add(configuration.Executor.Id);
        var icon = GetIcon(configuration.Executor, defaultIconId);
        yield return new BulbMenuItem(
          new ExecutableItem(() => configurationHost.Run(configuration)),
          new RichText(string.Concat(configuration.Executor.DisplayName, " '", configuration.Name, "'").TODO()),
          icon, BulbMenuAnchors.PermanentItem);
      }

      // With no templates, the menu shows only the run items for the saved configurations.
      if (configurationHost.AvailableTemplates.Count == 0)
        yield break;

      var runnableProjects = runnableProjectFactory.CreateRunnableProjects(project);
      var availableTemplates = configurationHost.AvailableTemplates;
      var generatedTemplates = new List<GeneratedRunConfigurationTemplate>();
      // Templates are grouped by TypeId, and every provider is called once per group. For example,
      // three templates of two types make two groups, so each provider is called twice.
      var providedTemplates = availableTemplates
        .GroupBy(x => x.TypeId)
        .SelectMany(runConfigurationTemplateGroup => templateProviders.SelectMany(provider =>
          provider.CreateRunConfigurationTemplates(project, runMarker, runConfigurationTemplateGroup, runnableProjects,
            runMarker.TargetFrameworkId, existingRunConfigurations)))
        .ToList();

      // Any provider result replaces the fallback below completely, so the two sources are never
      // mixed.
      if (providedTemplates.Count != 0)
      {
        generatedTemplates.AddRange(providedTemplates);
      }
      else
      {
        foreach (var template in availableTemplates)
        {
          if (template.TypeId == "DotNetStaticMethod" || usedExecutorIds.Contains(template.Executor.Id))
            continue;

          // Static-method runnable projects are skipped, as are saved configurations and templates
          // of that type.
          foreach (var runnableProject in runnableProjects.Where(p => p.Kind != CommonRunnableProjectKinds.StaticMethod))
          {
            if (!template.CompatibleRunnableProjectKinds.Contains(runnableProject.Kind.Name))
              continue;

            // Finds the output whose target framework equals the marker's framework. A null result
            // skips this runnable project.
            var projectOutput = runnableProject.ProjectOutputs.SingleItem(p =>
              p.Tfm?.Equals(runMarker.TargetFrameworkId.ToRdTargetFrameworkInfo()) ?? false);
            if (projectOutput == null)
              continue;

            // The template is filled with the project's name, file path, kind and target
            // framework. The framework name falls back to an empty string when the output has no
            // framework info.
            var entries = new List<RunConfigurationTemplateEntry>
            {
              new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectName, runnableProject.Name),
              new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectFilePath, runnableProject.ProjectFilePath),
              new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectKind, runnableProject.Kind.Name),
              new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.TargetFramework,
                projectOutput.Tfm?.PresentableName ?? string.Empty)
            };

            generatedTemplates.Add(new GeneratedRunConfigurationTemplate(
              new RunConfigurationTemplate(template.Executor, template.TypeId, template.CompatibleRunnableProjectKinds, entries),
              runnableProject, runnableProject.Name));
          }
        }
      }

      // Each item creates a new configuration from its template and runs it. The item label is the
      // executor name and the configuration name, and the configuration name is marked as
      // non-localizable.
      foreach (var generatedTemplate in generatedTemplates)
      {
        var icon = GetIcon(generatedTemplate.Template.Executor, defaultIconId);
        yield return new BulbMenuItem(
          new ExecutableItem(() => configurationHost.CreateAndRun(generatedTemplate.Template)),
          RichText.Format(Strings.RunGutterMark_BulbMenuItem_CreateAndRun,
            generatedTemplate.Template.Executor.DisplayName,
            generatedTemplate.ConfigurationName.NON_LOCALIZABLE()),
          icon, BulbMenuAnchors.PermanentItem);
      }
    }
  }
}
