// Stand-in for the vendor platform's ProjectPropertiesBase: the properties of a project, with its
// configurations by target framework.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties
{
  public abstract class ProjectPropertiesBase : IProjectProperties, IProjectConfigurations
  {
    private readonly List<IProjectConfiguration> myConfigurations;

    protected ProjectPropertiesBase(ProjectKind kind, IEnumerable<IProjectConfiguration> configurations)
    {
      ProjectKind = kind;
      myConfigurations = configurations.ToList();
    }

    public ProjectKind ProjectKind { get; }
    public IProjectConfigurations ActiveConfigurations => this;
    public IEnumerable<IProjectConfiguration> Configurations => myConfigurations;
    public IProjectConfiguration TryGetConfiguration(TargetFrameworkId targetFrameworkId) =>
      myConfigurations.FirstOrDefault(c => Equals(c.TargetFrameworkId, targetFrameworkId));
  }
}
