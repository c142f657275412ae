/*
 * Hides the output type section in the project properties editor for shared projects. IsApplicable
 * claims only shared projects, and the Add override puts no properties into the section, so the
 * entries the default provider would add never appear for them.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProjectModel.SharedProjects
{
  [ShellFeaturePart]
  public class SharedProjectOutputTypeListProvider : DefaultOutputTypeListProvider
  {
    public override bool IsApplicable(IProject project)
    {
      return project.IsSharedProject();
    }

    public override void Add(Lifetime lifetime, RdEditPropertySection section, IProject project, Dictionary<string, RdCalculateProperty> properties,
      IMsBuildPreserver preserver)
    {
      // Do not show output type section
    }
  }
}
