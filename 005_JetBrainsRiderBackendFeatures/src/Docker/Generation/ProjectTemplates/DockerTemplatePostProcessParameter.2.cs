/*
 * Carries the Docker choice from the new-project wizard into Dockerfile generation.
 * GetPostProcessParameter turns the DockerSupport value into a "DockerSupport=<value>" string, or
 * null when it is absent or disabled; PostProcess finds that string, parses the value as a
 * DockerTargetPlatform and enables Docker for each created project.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Docker.Generation.ProjectTemplates
{
  [ShellComponent]
  public class DockerTemplatePostProcessParameter : IProjectTemplatePostProcessParameter
  {
    public string GetPostProcessParameter(Dictionary<string, string> parameters)
    {
      var dockerSupportIndex = parameters.GetValueSafe(DockerTemplateConstants.ParameterName);
      // A missing or empty value and the disabled option both mean no post-processing.
      if (dockerSupportIndex.IsNullOrEmpty() || dockerSupportIndex == DockerTemplateConstants.DisabledParameter)
        return null;
      return $"{DockerTemplateConstants.ParameterName}={dockerSupportIndex}";
    }

    public void PostProcess(ISolution solution, ICollection<IProject> projects, ICollection<string> parameters)
    {
      var transformationParameter = parameters.SingleItem(x => x.StartsWith(DockerTemplateConstants.ParameterName));
      if (transformationParameter == null)
        return;
      
      // Takes the text after the last '=', for example "DockerSupport=Linux" gives "Linux", which
      // then must match a DockerTargetPlatform name.
      var value = transformationParameter.Split('=').Last();
      if (!Enum.TryParse(value, out DockerTargetPlatform targetPlatform))
      {
        Logger.LogError($"Can not parse `{value}` as DockerTargetPlatform");
        return;
      }
      
      var dockerfileGenerationManager = solution.GetComponent<DockerfileGenerationManager>();
      foreach (var project in projects)
      {
        // No file is opened here; EnableDocker itself logs and skips projects that already contain
        // a Dockerfile or are not .NET Core.
        dockerfileGenerationManager.EnableDocker(project, targetPlatform, false);
      }
    }
  }
}
