/*
 * Builds the bulb menu for a file-based program's gutter run marker. Existing file run
 * configurations whose path matches the marker's file come first, and each one runs that
 * configuration. After that, each registered template provider is asked to generate templates for
 * each group of available templates. Only if no provider returns anything does the code build
 * file-based program templates itself, one per compatible runnable project. Each generated
 * template becomes a "create and run" item. Items are yielded lazily, so all of this work happens
 * while the menu enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.RunConfiguration;
using JetBrains.Rider.Backend.Features.RunMarkers.RunConfigurationTemplateProviders;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.UI;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.UI.ThemedIcons;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.RunMarkers.RunMarkerGutterMarkImpls
{
  public class FileBasedProgramRunMarkerGutterMark : RunMarkerGutterMarkBase<FileBasedProgramRunMarkerHighlighting>
  {
    public FileBasedProgramRunMarkerGutterMark() : base(RunMarkersThemedIcons.RunActions.Id)
    {
    }

    protected override IEnumerable<BulbMenuItem> GetBulbMenuItems(ISolution solution,
      FileBasedProgramRunMarkerHighlighting runMarker, IHighlighter highlighter)
    {
      var project = runMarker.Project;
      var filePath = runMarker.FilePath;
      var configurationHost = solution.GetComponent<RunConfigurationHost>();
      var runnableProjectFactory = solution.GetComponent<RunnableProjectFactory>();
      var configurationExistsForExecutor = new HashSet<string>();

      // The stored path is parsed and compared with the native form of the marker's path. The list
      // is materialized because it is both iterated here and passed to every template provider
      // below.
      var existingConfigurations = configurationHost.AvailableConfigurations.Where(configuration =>
          (configuration is FileRunConfiguration fileConfiguration) &&
          FileSystemPath.TryParse(fileConfiguration.FilePath, FileSystemPathInternStrategy.Unspecified) ==
          filePath.ToNativeFileSystemPath())
        .ToList();
      foreach (var configuration in existingConfigurations)
      {
        // Executor ids are recorded so that the fallback below skips templates whose executor
        // already has a configuration for this file. For example, an existing Run configuration
        // suppresses "create and run" for Run but still allows it for Debug.
        configurationExistsForExecutor.Add(configuration.Executor.Id);

        var icon = GetIcon(configuration.Executor);
        yield return new BulbMenuItem(
          new ExecutableItem(() => configurationHost.Run(configuration)),
          new RichText((configuration.Executor.DisplayName + " '" + configuration.Name + "'").TODO()), icon,
          BulbMenuAnchors.PermanentItem);
      }

      // With no templates there is nothing to generate, so the menu holds only the existing
      // configurations.
      if (configurationHost.AvailableTemplates.Count == 0)
        yield break;

      var runnableProjects = runnableProjectFactory.CreateRunnableProjects(project);
      var availableTemplates = configurationHost.AvailableTemplates;

      var templateProviders = solution.GetComponent<IImmutableEnumerable<IRunConfigurationTemplateProvider>>().ToList();
      var generatedTemplates = new List<GeneratedRunConfigurationTemplate>();
      // Templates are grouped by TypeId and each provider is called once per group, with the
      // results flattened. ToList forces the providers to run once, so the Count check and
      // AddRange below don't enumerate them again.
      var generatedFromProviders = availableTemplates
        .GroupBy(x => x.TypeId)
        .SelectMany(runConfigurationTemplateGroup =>
          templateProviders.SelectMany(provider =>
            provider.CreateRunConfigurationTemplates(project, runMarker, runConfigurationTemplateGroup,
              runnableProjects,
              runMarker.TargetFrameworkId, existingConfigurations))).ToList();

      // Provider results take precedence. The built-in fallback runs only when every provider
      // returned nothing.
      if (generatedFromProviders.Count != 0)
      {
        generatedTemplates.AddRange(generatedFromProviders);
      }
      else
      {
        foreach (var template in availableTemplates.Where(template => template.TypeId == DotNetFileBasedProgramTypeId &&
                   !configurationExistsForExecutor.Contains(template.Executor.Id)))
        {
          foreach (var runnableProject in runnableProjects)
          {
            if (template.CompatibleRunnableProjectKinds.Contains(runnableProject.Kind.Name))
            {
              // A project is used only when it has an output whose framework equals the marker's
              // target framework.
              var projectOutput = runnableProject.ProjectOutputs.SingleItem(p =>
                p.Tfm?.Equals(runMarker.TargetFrameworkId.ToRdTargetFrameworkInfo()) ?? false);
              if (projectOutput != null)
              {
                // The script path is the marker's file, and the framework name falls back to an
                // empty string when the output has no Tfm.
                var templateEntries = new List<RunConfigurationTemplateEntry>
                {
                  new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.Label, runnableProject.Name),
                  new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectPath,
                    runnableProject.ProjectFilePath),
                  new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ScriptPath, filePath.ToString()),
                  new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectKind, runnableProject.Kind.Name),
                  new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.TargetFrameworkMoniker,
                    projectOutput.Tfm?.PresentableName ?? string.Empty)
                };
                // The runnable project's name becomes the configuration name that is shown in the
                // menu text.
                generatedTemplates.Add(new GeneratedRunConfigurationTemplate(
                  new RunConfigurationTemplate(template.Executor, template.TypeId,
                    template.CompatibleRunnableProjectKinds,
                    templateEntries), runnableProject, runnableProject.Name));
              }
            }
          }
        }
      }

      // Each lambda captures its own loop variable, so every item creates and runs its own
      // template.
      foreach (var generatedTemplate in generatedTemplates)
      {
        var icon = GetIcon(generatedTemplate.Template.Executor);
        yield return new BulbMenuItem(
          new ExecutableItem(() => configurationHost.CreateAndRun(generatedTemplate.Template)),
          RichText.Format(Resources.Strings.RunGutterMark_BulbMenuItem_CreateAndRun,
            generatedTemplate.Template.Executor.DisplayName,
            generatedTemplate.ConfigurationName.NON_LOCALIZABLE()), icon, BulbMenuAnchors.PermanentItem);
      }
    }
  }
}
