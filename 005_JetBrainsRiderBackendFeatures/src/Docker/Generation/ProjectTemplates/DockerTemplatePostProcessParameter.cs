/*
 * Turns the DockerSupport and DockerCompose template answers into post-processing steps.
 * GetPostProcessParameter packs a non-empty, non-false value as Name=value. PostProcess later
 * finds that entry by its name prefix and parses the text after the last = as a bool. It then
 * enables Dockerfile or docker-compose generation for every created project with the Linux
 * platform, passing the parsed bool on as openFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Environment;
using JetBrains.Application.ProjectTemplates.Dotnet.TransferModel;
using JetBrains.Application.ProjectTemplates.Models;
using JetBrains.Application.UI.Resources;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl.ProjectTemplates.Generator;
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
      var dockerSupportValueStr = parameters.GetValueSafe(DockerTemplateConstants.DockerSupportParameterName);
      // Example: True yields DockerSupport=True, while an empty, missing or false value in any
      // case yields null and no post-process step.
      if (dockerSupportValueStr.IsNullOrEmpty() || dockerSupportValueStr.Equals("false", StringComparison.OrdinalIgnoreCase))
        return null;
      return $"{DockerTemplateConstants.DockerSupportParameterName}={dockerSupportValueStr}";
    }

    public void PostProcess(ISolution solution, ICollection<IProject> projects, ICollection<string> parameters)
    {
      var dockerSupportParameter = parameters.SingleItem(x=>x.StartsWith(DockerTemplateConstants.DockerSupportParameterName));
      if (dockerSupportParameter == null)
        return;
      // Takes the text after the last =, so DockerSupport=True gives True.
      var valueAsStr = dockerSupportParameter.Split('=').Last();
      // bool.TryParse accepts only true or false ignoring case, so a value such as Linux is logged
      // and no project is changed.
      if (!bool.TryParse(valueAsStr, out var value))
      {
        Logger.LogError($"Can not parse `{valueAsStr}` as bool value");
        return;
      }
      var manager = solution.GetComponent<DockerfileGenerationManager>();
      foreach (var project in projects)
        manager.EnableDocker(project, DockerTargetPlatform.Linux, value);
    }
  }

  [ShellComponent]
  public class DockerComposeTemplatePostProcessParameter : IProjectTemplatePostProcessParameter
  {
    public string GetPostProcessParameter(Dictionary<string, string> parameters)
    {
      var dockerComposeValueStr = parameters.GetValueSafe(DockerTemplateConstants.DockerComposeParameterName);
      // Same packing rule as for DockerSupport, keyed by DockerCompose.
      if (dockerComposeValueStr.IsNullOrEmpty() || dockerComposeValueStr.Equals("false", StringComparison.OrdinalIgnoreCase))
        return null;
      return $"{DockerTemplateConstants.DockerComposeParameterName}={dockerComposeValueStr}";
    }

    public void PostProcess(ISolution solution, ICollection<IProject> projects, ICollection<string> parameters)
    {
      var dockerComposeParameter = parameters.SingleItem(x => x.StartsWith(DockerTemplateConstants.DockerComposeParameterName));
      if (dockerComposeParameter == null)
        return;
      var valueAsStr = dockerComposeParameter.Split('=').Last();
      if (!bool.TryParse(valueAsStr, out var value))
      {
        Logger.LogError($"Can not parse `{valueAsStr}` as bool value");
        return;
      }
      var manager = solution.GetComponent<DockerComposeGenerationManager>();
      foreach (var project in projects)
        manager.EnableDockerCompose(project, DockerTargetPlatform.Linux, value);
    }
  }
}
