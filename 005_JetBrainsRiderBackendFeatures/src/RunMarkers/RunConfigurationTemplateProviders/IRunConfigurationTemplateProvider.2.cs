/*
 * Declares a provider that turns a run marker into generated run configuration templates, given
 * the available templates, runnable projects, target framework and existing configurations.
 */
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.RunMarkers.RunConfigurationTemplateProviders
{
  public interface IRunConfigurationTemplateProvider
  {
    /// <summary>
    /// The project and framework id are passed separately, although the highlighting also exposes
    /// its own Project and TargetFrameworkId.
    /// </summary>
    IEnumerable<GeneratedRunConfigurationTemplate> CreateRunConfigurationTemplates(
      IProject project,
      IRunMarkerHighlighting runMarkerHighlighting,
      IEnumerable<RunConfigurationTemplate> runAndDebugTemplate,
      IEnumerable<RunnableProject> runnableProjects,
      TargetFrameworkId tfmId,
      IEnumerable<RunConfiguration> existingRunConfigurations);
  }
}
