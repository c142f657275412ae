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

    protected ProjectPropertiesBase(ProjectKind kind, IEnumerable<IProjectConfiguration> configurations, ProjectLanguage language = ProjectLanguage.UNKNOWN)
    {
      ProjectKind = kind;
      myConfigurations = configurations.ToList();
      DefaultLanguage = language;
    }

    public ProjectKind ProjectKind { get; }
    public ProjectLanguage DefaultLanguage { get; }
    public ICollection<System.Guid> ProjectTypeGuids { get; init; } = new List<System.Guid>();
    public DotNetCorePlatform DotNetCorePlatform { get; init; }
    public IBuildSettings BuildSettings => DefaultLanguage == ProjectLanguage.CSHARP || DefaultLanguage == ProjectLanguage.VBASIC ? new Managed.ManagedProjectBuildSettings(
      myConfigurations.Select(c => c.PropertiesCollection.GetReadOnlyValueSafe(Managed.ManagedProjectBuildSettingsRequest.PlatformTarget)).FirstOrDefault(p => !string.IsNullOrEmpty(p))) : null;
    public IEnumerable<IProjectConfiguration> GetActiveConfigurations() => myConfigurations;
    public IProjectConfigurations ActiveConfigurations => this;
    public IEnumerable<IProjectConfiguration> Configurations => myConfigurations;
    public IProjectConfiguration TryGetConfiguration(TargetFrameworkId targetFrameworkId) =>
      myConfigurations.FirstOrDefault(c => Equals(c.TargetFrameworkId, targetFrameworkId));
  }
}
