/*
 * Reads a project's configuration-and-platform entries from the solution mark's store. Both
 * methods resolve the project mark and the solution mark in the same way. If either is missing,
 * they log a warning and return an empty read-only list instead of throwing. One method returns
 * the raw entries; the other reduces them to configuration names.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Interop
{
  [SolutionComponent]
  public class RiderProjectConfigurationsProvider : IProjectConfigurationsProvider
  {
    [NotNull]
    private readonly ILogger myLogger;

    public RiderProjectConfigurationsProvider([NotNull] ILogger logger)
    {
      myLogger = logger;
    }

    public IReadOnlyList<IProjectConfigurationAndPlatform> GetProjectConfigurations(IProject project)
    {
      // A mark that exists but does not carry a definition is treated the same as a missing one.
      var projectMark = project.GetProjectMark() as IProjectMarkWithDefinition;
      if (projectMark == null)
      {
        myLogger.Warn("Couldn't get project mark with for project '{0}'", project);
        return EmptyList<IProjectConfigurationAndPlatform>.ReadOnly;
      }

      var solutionMark = project.GetSolution().GetSolutionMark();
      if (solutionMark == null)
      {
        myLogger.Warn("Couldn't get solution mark for project '{0}'", project);
        return EmptyList<IProjectConfigurationAndPlatform>.ReadOnly;
      }

      // Returns every stored entry for this project's definition, with no filtering.
      return solutionMark.ConfigurationAndPlatformStore.GetAllForProject(projectMark.Definition)
        .AsIReadOnlyList();
    }

    public IReadOnlyList<string> GetProjectConfigurationNames(IProject project)
    {
      var projectMark = project.GetProjectMark() as IProjectMarkWithDefinition;
      if (projectMark == null)
      {
        myLogger.Warn("Couldn't get project mark with for project '{0}'", project);
        return EmptyList<string>.ReadOnly;
      }

      var solutionMark = project.GetSolution().GetSolutionMark();
      if (solutionMark == null)
      {
        myLogger.Warn("Couldn't get solution mark for project '{0}'", project);
        return EmptyList<string>.ReadOnly;
      }

      // OfType drops entries of any other implementation. Names are not de-duplicated, so
      // Debug|x86 and Debug|x64 give "Debug" twice.
      return solutionMark.ConfigurationAndPlatformStore.GetAllForProject(projectMark.Definition)
        .OfType<ProjectConfigurationAndPlatform>().Select(it => it.Configuration).ToList();
    }
  }
}
