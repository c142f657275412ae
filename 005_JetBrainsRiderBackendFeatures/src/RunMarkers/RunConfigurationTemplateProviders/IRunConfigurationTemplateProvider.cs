/*
 * Declares how a solution component turns run configuration templates for a run marker into
 * ready-to-offer templates, each paired with its target runnable project and a display name.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.RunMarkers.RunConfigurationTemplateProviders;

/// <summary>
/// Provides RunConfiguration templates for external runner implementations (e.g. Test Explorer).
/// </summary>
[SolutionComponentDefaultImplementation(typeof(UnitTestingPreconditionProvider))]
public interface IRunConfigurationTemplateProvider
{
    /// <summary>
    /// The gutter mark calls this once per group of templates sharing a type id; if every provider
    /// returns nothing, it builds templates itself.
    /// </summary>
    IEnumerable<GeneratedRunConfigurationTemplate> CreateRunConfigurationTemplates(
        IProject project,
        IRunMarkerHighlighting runMarker,
        IEnumerable<RunConfigurationTemplate> templates,
        IList<RunnableProject> runnableProjects,
        TargetFrameworkId? targetFrameworkId,
        IList<Rider.Model.RunConfiguration> existingConfigurations);
}

public record struct GeneratedRunConfigurationTemplate(
    RunConfigurationTemplate Template,
    RunnableProject RunnableProject,
    string ConfigurationName);
