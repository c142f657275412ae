// Stand-in for the vendor platform's store of the solution's configurations: those of the solution
// file's SolutionConfigurationPlatforms section, and for each project those its
// ProjectConfigurationPlatforms section maps them to ("{guid}.Debug|Any CPU.ActiveCfg = Debug|Any CPU").
// A solution without a solution file has Debug and Release for Any CPU.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public sealed class SolutionConfigurationAndPlatformStore : ISolutionConfigurationAndPlatformStore
  {
    private readonly SolutionDefinition myDefinition;

    public SolutionConfigurationAndPlatformStore(SolutionDefinition definition) { myDefinition = definition; }

    public IReadOnlyList<SolutionConfigurationAndPlatform> ConfigurationsAndPlatforms
    {
      get
      {
        if (myDefinition == null)
          return new[] { new SolutionConfigurationAndPlatform("Debug", "Any CPU"), new SolutionConfigurationAndPlatform("Release", "Any CPU") };
        return myDefinition.GetGlobalSections("SolutionConfigurationPlatforms").SelectMany(s => s.Properties)
          .Select(p => SolutionConfigurationAndPlatform.TryParse(p.PropertyName)).Where(c => c != null).Distinct().ToList();
      }
    }

    public IEnumerable<IProjectConfigurationAndPlatform> GetAllForProject(ProjectDefinition project)
    {
      if (myDefinition == null || project == null) return Enumerable.Empty<IProjectConfigurationAndPlatform>();
      var prefix = "{" + project.Guid.ToString().ToUpperInvariant() + "}.";
      return myDefinition.GetGlobalSections("ProjectConfigurationPlatforms").SelectMany(s => s.Properties)
        .Where(p => p.PropertyName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && p.PropertyName.EndsWith(".ActiveCfg", StringComparison.Ordinal))
        .Select(p => SolutionConfigurationAndPlatform.TryParse(p.PropertyValue)).Where(c => c != null)
        .Select(c => new ProjectConfigurationAndPlatform(c.Configuration, c.Platform)).ToList();
    }
  }
}
