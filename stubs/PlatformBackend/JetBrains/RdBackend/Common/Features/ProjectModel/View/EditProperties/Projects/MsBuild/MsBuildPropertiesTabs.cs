// Stand-in for the vendor platform's host of the tabs of the IDE's editor of an MSBuild project's
// properties: when the IDE opens the editor for a project, the tabs of the providers that apply to
// it, in their order, each with its sections.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild
{
  [ShellComponent]
  public class MsBuildPropertiesTabs
  {
    private readonly IEnumerable<IMsBuildPropertiesTabProvider> myProviders;

    public MsBuildPropertiesTabs(IEnumerable<IMsBuildPropertiesTabProvider> providers) { myProviders = providers; }

    public IReadOnlyList<(string Title, ICollection<RdEditPropertySection> Sections)> CreateTabs(Lifetime lifetime, IProject project,
      IEnumerable<RdCalculateProperty> properties, IMsBuildPreserver preserver)
    {
      var byName = properties.ToDictionary(property => property.Name);
      return myProviders.Where(provider => provider.IsApplicable(project)).OrderBy(provider => provider.Order)
        .Select(provider => (provider.TabTitle, provider.CreateSections(lifetime, project, byName, preserver))).ToList();
    }
  }
}
