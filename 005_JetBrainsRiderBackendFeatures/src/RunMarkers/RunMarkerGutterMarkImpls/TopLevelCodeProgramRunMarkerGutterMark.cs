/*
 * Builds the menu behind a run gutter mark: first one item per existing run configuration of the
 * marker's project, which runs it, then one item per generated template, which creates and runs a
 * new configuration. Templates come from the registered template providers, called once per
 * template type. Only when no provider returns anything does the method build templates itself,
 * from the runnable projects whose output matches the marker's target framework. That fallback
 * skips executors that existing configurations already use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.RunConfiguration;
using JetBrains.Rider.Backend.Features.RunMarkers.RunConfigurationTemplateProviders;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Daemon.CSharp.Stages.Highlightings;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Model;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.UI.ThemedIcons;
using JetBrains.UI.ToolWindowManagement.Theming;
using JetBrains.UIA.ActionsRevised.Attributes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.RunMarkers.RunMarkerGutterMarkImpls
{
    public class TopLevelCodeProgramRunMarkerGutterMark : RunMarkerGutterMarkBase<BasicRunMarkerHighlighting>
    {
        public TopLevelCodeProgramRunMarkerGutterMark() : base(RunMarkersThemedIcons.RunActions.Id)
        {
        }

        /// <summary>
        /// An iterator, so components are resolved and items are built only as the caller
        /// enumerates the menu.
        /// </summary>
        protected override IEnumerable<BulbMenuItem> GetBulbMenuItems(ISolution solution,
            BasicRunMarkerHighlighting runMarker, IHighlighter highlighter)
        {
            var project = runMarker.Project;
            // Without a project nothing can be matched, so the error is logged with the
            // highlighter's attribute id and the menu stays empty.
            if (project is null)
            {
                OurLogger.Error($"Project is null. AttributeId: {highlighter.AttributeId}");
                yield break;
            }

            var configurationHost = solution.GetComponent<RunConfigurationHost>();
            var runnableProjectFactory = solution.GetComponent<RunnableProjectFactory>();

            // Collects the executors of existing configurations, so the fallback does not offer a
            // second configuration for the same executor.
            var usedExecutorIds = new HashSet<string>();
            // A configuration belongs to the project when its parsed project file path equals the
            // project file location. Static-method configurations are left out, so they neither
            // get an item nor block an executor. The same list is also passed to the providers.
            var existingConfigurations = configurationHost
                .AvailableConfigurations
                .Where(configuration =>
                    FileSystemPath.TryParse(configuration.ProjectFilePath) == project.ProjectFileLocation.ToNativeFileSystemPath()
                    && configuration.TypeId != "DotNetStaticMethod")
                .ToList();

            foreach (var configuration in existingConfigurations)
            {
                usedExecutorIds.Add(configuration.Executor.Id);
                var icon = GetIcon(configuration.Executor);
                // Each lambda captures its own loop variable, so every item runs the configuration
                // it was built for.
                yield return new BulbMenuItem(new ExecutableItem(() => configurationHost.Run(configuration)),
                    new RichText((configuration.Executor.DisplayName + " '" + configuration.Name + "'").TODO()), icon,
                    BulbMenuAnchors.PermanentItem);
            }

            // With no templates there is nothing to generate, so the menu ends after the existing
            // configurations and runnable projects are never built.
            if (configurationHost.AvailableTemplates.Count == 0) yield break;

            var runnableProjects = runnableProjectFactory.CreateRunnableProjects(project);

            var availableTemplates = configurationHost.AvailableTemplates;
            var templateProviders =
                solution.GetComponent<IImmutableEnumerable<IRunConfigurationTemplateProvider>>().ToList();

            var generatedTemplates = new List<GeneratedRunConfigurationTemplate>();
            // Every provider is called once per template type id, and all results are
            // concatenated. For example, two type ids and three providers give six calls.
            List<GeneratedRunConfigurationTemplate> providedTemplates =
            [
                ..availableTemplates
                    .GroupBy(runConfigurationTemplateGroup => runConfigurationTemplateGroup.TypeId)
                    .SelectMany(runConfigurationTemplateGroup =>
                        templateProviders.SelectMany(provider =>
                            provider.CreateRunConfigurationTemplates(project, runMarker,
                                runConfigurationTemplateGroup, runnableProjects, runMarker.TargetFrameworkId,
                                existingConfigurations)))
            ];

            // Provider results, when there are any, replace the built-in generation entirely.
            switch (providedTemplates.Count)
            {
                case > 0:
                    generatedTemplates.AddRange(providedTemplates);
                    break;
                
                default:
                {
                    foreach (var template in availableTemplates)
                    {
                        // Static-method and single-file templates are never generated here, nor is
                        // any template whose executor an existing configuration already uses.
                        if (template.TypeId is "DotNetStaticMethod" or "RunDotNetFile"
                            || usedExecutorIds.Contains(template.Executor.Id))
                            continue;

                        // A project qualifies when its kind is not a static method and its kind
                        // name is listed by the template.
                        var compatibleRunnableProjects = runnableProjects
                            .Where(p => p.Kind != CommonRunnableProjectKinds.StaticMethod
                                        && template.CompatibleRunnableProjectKinds.Contains(p.Kind.Name));

                        foreach (var compatibleRunnableProject in compatibleRunnableProjects)
                        {
                            // Only an output built for the marker's target framework is used; a
                            // null result skips the project.
                            var output = CollectionUtil.SingleItem(compatibleRunnableProject.ProjectOutputs,
                                p => p.Tfm?.Equals(runMarker.TargetFrameworkId.ToRdTargetFrameworkInfo()) ?? false);
                            if (output == null) continue;

                            // These entries carry the program name, project file, project kind and
                            // the output's framework name, which is empty when the output has no
                            // framework.
                            var configurationEntries = new List<RunConfigurationTemplateEntry>
                            {
                                new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.Program,
                                    compatibleRunnableProject.Name),
                                new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectFilePath,
                                    compatibleRunnableProject.ProjectFilePath),
                                new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.ProjectKindName,
                                    compatibleRunnableProject.Kind.Name),
                                new RunConfigurationTemplateEntry(RunConfigurationTemplateKey.TargetFramework,
                                    output.Tfm?.PresentableName ?? string.Empty)
                            };
                            // The project name serves as the configuration name, giving one
                            // template per compatible project for each template.
                            var configurationName = compatibleRunnableProject.Name;

                            generatedTemplates.Add(new GeneratedRunConfigurationTemplate(
                                new RunConfigurationTemplate(template.Executor, template.TypeId,
                                    template.CompatibleRunnableProjectKinds, configurationEntries),
                                compatibleRunnableProject,
                                configurationName));
                        }
                    }

                    break;
                }
            }

            // Each generated template becomes a create-and-run item labelled with its executor and
            // configuration name, placed after the items for existing configurations.
            foreach (var generatedTemplate in generatedTemplates)
            {
                var icon = GetIcon(generatedTemplate.Template.Executor);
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
