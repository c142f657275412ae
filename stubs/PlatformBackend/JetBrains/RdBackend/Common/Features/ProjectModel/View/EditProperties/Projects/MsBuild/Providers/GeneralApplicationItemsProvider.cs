// Stand-in for the vendor platform's GeneralApplicationItemsProvider: items of a project's General tab
// that the projects it applies to have (the assembly's name and the root namespace by default).
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers
{
  [ShellFeaturePart]
  public class GeneralApplicationItemsProvider
  {
    public virtual bool IsApplicable(IProject project) => true;

    public virtual void Add(Lifetime lifetime, RdEditPropertySection section, IProject project, Dictionary<string, RdCalculateProperty> properties,
      IMsBuildPreserver preserver)
    {
      MsBuildEditPropertyItemBuilder.AddTextBox(section, properties, "AssemblyName", "Assembly name");
      MsBuildEditPropertyItemBuilder.AddTextBox(section, properties, "RootNamespace", "Root namespace");
    }
  }
}
