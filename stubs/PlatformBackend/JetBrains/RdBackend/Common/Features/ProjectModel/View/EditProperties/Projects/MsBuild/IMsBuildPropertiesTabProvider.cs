// Stand-in for the vendor platform's IMsBuildPropertiesTabProvider: a tab of the properties of the
// projects it applies to, whose sections edit their MSBuild properties; tabs are shown by their order.
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  public interface IMsBuildPropertiesTabProvider
  {
    int Order { get; }
    string TabTitle { get; }
    bool IsApplicable(IProject project);
    ICollection<RdEditPropertySection> CreateSections(Lifetime lifetime, IProject project, Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver);
  }
}
