/*
 * Builds a run entry for file-based programs. For each active target framework where the project
 * reports itself as file-based, it asks the output detector for a runnable output. If at least one
 * output comes back, the outputs become a DotNetFile runnable project carrying a TemporaryProject
 * attribute set to "true". The provider also exposes the Console, StaticMethod and DotNetCore
 * kinds through HiddenRunnableProjectKinds.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class DotNetFileRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly ProjectRunnableOutputDetector projectRunnableOutputDetector;

    public DotNetFileRunnableProjectProvider(ProjectRunnableOutputDetector projectRunnableOutputDetector)
    {
      this.projectRunnableOutputDetector = projectRunnableOutputDetector;
      HiddenRunnableProjectKinds = new[]
      {
        CommonRunnableProjectKinds.Console,
        CommonRunnableProjectKinds.StaticMethod,
        CommonRunnableProjectKinds.DotNetCore,
      };
    }

    public RunnableProject CreateRunnableProject(IProject project, string name, string fullName, IconModel icon)
    {
      var properties = project.ProjectProperties;
      var tfms = properties.ActiveConfigurations.TargetFrameworkIds;
      IEnumerable<ProjectOutput> RunnableOutputs()
      {
        foreach (var tfm in tfms)
        {
          if (project.IsFileBasedProgramProject(tfm))
          {
            var output = projectRunnableOutputDetector.CalculateProjectOutput(project, tfm, true);
            if (output != null)
              yield return output;
          }
        }
      }

      // The outputs are collected once so the emptiness check and the builder use the same list.
      // With no file-based framework or no detected output, the method returns null and
      // contributes nothing.
      var outputs = RunnableOutputs().ToList();
      if (outputs.IsEmpty())
        return null;

      var attributes = new List<CustomAttribute>
      {
        new CustomStringAttribute("true", Key.TemporaryProject)
      };
      return RunnableProjectBuilder.Create(name, fullName, project.ProjectFileLocation,
        CommonRunnableProjectKinds.DotNetFile, outputs, new List<EnvironmentVariable>(), null, attributes);
    }

    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds { get; }
  }
}
