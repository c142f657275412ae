// Stand-in for the vendor platform's IMsBuildPropertiesTabProvider: a tab of the IDE's editor of the
// properties of an MSBuild project, for the projects it applies to, in its order among the tabs.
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

    /// <summary>The tab's sections, from the project's evaluated properties (by name); the preserver writes what the user changes.</summary>
    ICollection<RdEditPropertySection> CreateSections(Lifetime lifetime, IProject project, Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver);
  }
}
