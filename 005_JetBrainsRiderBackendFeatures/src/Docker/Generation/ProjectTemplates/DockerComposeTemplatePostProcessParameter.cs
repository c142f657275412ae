/*
 * Carries the DockerCompose template option from project creation to a post-processing step.
 * GetPostProcessParameter turns the template's DockerCompose entry into a "DockerCompose=value"
 * string. It returns null when the entry is absent, empty, or false in any letter case.
 * PostProcess finds that string again, checks that its value parses as a bool, and asks
 * DockerComposeGenerationManager to create or update a compose file for each project.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates;
using JetBrains.Util;
using JetBrains.Util.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Rider.Backend.Features.Docker.Generation.ProjectTemplates
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class DockerComposeTemplatePostProcessParameter: IProjectTemplatePostProcessParameter
  {
    public string GetPostProcessParameter(Dictionary<string, string> parameters)
    {
      var value = parameters.GetValueSafe("DockerCompose");
      if (value.IsNullOrEmpty() || value.Equals("false", StringComparison.OrdinalIgnoreCase))
        return null;
      
      return $"DockerCompose={value}";
    }

    public void PostProcess(ISolution solution, ICollection<IProject> projects, ICollection<string> parameters)
    {
      var parameter = parameters.SingleItem(x => x.StartsWith("DockerCompose"));
      if (parameter == null)
        return;
      
      // Takes the text after the last '=', e.g. "true" from "DockerCompose=true".
      var value = parameter.Split('=').Last();
      if (!bool.TryParse(value, out var createDockerCompose))
      {
        Logger.LogError(
          $"Can not parse `{value}` as bool value");
        return;
      }

      var manager = solution.GetComponent<DockerComposeGenerationManager>();
      foreach (var project in projects)
      {
        // Each project gets its own call with a one-item list.
        manager.CreateOrUpdateDockerComposeFileForProjects(new List<IProject>(1) { project }, false);
      }
    }
  }
}
