// Stand-in for the vendor platform's IMsBuildConfigurationTabProvider: a tab of a project's
// configuration properties, titled for the project; a provider that gives no sections for a project
// adds no tab. Tabs are shown by their order.
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  public interface IMsBuildConfigurationTabProvider
  {
    int Order { get; }
    string GetTabTitle(IProject project);
    ICollection<RdEditPropertySection> CreateSections(Lifetime lifetime, IProject project, Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver);
  }
}
