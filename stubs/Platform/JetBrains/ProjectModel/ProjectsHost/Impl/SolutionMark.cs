// Stand-in for the vendor platform's SolutionMark: a solution read from its .sln file, whose structure
// (Definition) the projects host edits and writes back. The active configuration is the solution
// file's first Debug one, else its first.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Impl
{
  public class SolutionMark : ISolutionMark
  {
    public SolutionMark(VirtualFileSystemPath location, SolutionDefinition definition)
    {
      Location = location;
      Definition = definition;
      ConfigurationAndPlatformStore = new SolutionConfigurationAndPlatformStore(definition);
      var configurations = ConfigurationAndPlatformStore.ConfigurationsAndPlatforms;
      ActiveConfigurationAndPlatform = configurations.FirstOrDefault(c => c.Configuration == "Debug") ?? configurations.FirstOrDefault()
        ?? (ISolutionConfigurationAndPlatform)MissingSolutionConfigurationAndPlatform.Instance;
    }

    public string Name => Path.GetFileNameWithoutExtension(Location.FullPath);
    public VirtualFileSystemPath Location { get; }
    public virtual VirtualFileSystemPath Directory => Location.Parent;
    /// <summary>The structure of the solution file; null for a solution without one.</summary>
    public SolutionDefinition Definition { get; }
    public ISolutionConfigurationAndPlatformStore ConfigurationAndPlatformStore { get; }
    public ISolutionConfigurationAndPlatform ActiveConfigurationAndPlatform { get; set; }

    public virtual IReadOnlyCollection<VirtualFileSystemPath> GetProjectLocations() =>
      Definition.Projects.Where(p => Path.HasExtension(p.Path))
        .Select(p => VirtualFileSystemPath.Parse(Path.GetFullPath(Path.Combine(Directory.FullPath, p.Path.Replace('\\', Path.DirectorySeparatorChar))), Location.InteractionContext))
        .ToList();

    /// <summary>Writes the structure back into the solution file.</summary>
    public void Save() => Definition?.Save(Location.FullPath);

    public override string ToString() => "SolutionMark " + Location;
  }
}
