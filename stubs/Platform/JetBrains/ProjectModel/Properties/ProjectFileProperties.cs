// Stand-in for the vendor platform's ProjectFileProperties: the build action and the metadata of a
// file of a project, with the custom tool that its item names.
using System.Collections.Generic;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties
{
  public sealed class ProjectFileProperties : IProjectFileProperties
  {
    private readonly IReadOnlyCollection<TargetFrameworkId> myFrameworks;

    public ProjectFileProperties(BuildAction buildAction, IReadOnlyDictionary<string, string> metadata, IReadOnlyCollection<TargetFrameworkId> frameworks = null)
    {
      BuildAction = buildAction;
      PropertiesCollection = metadata;
      myFrameworks = frameworks ?? new TargetFrameworkId[0];
    }

    public BuildAction BuildAction { get; }
    public IReadOnlyDictionary<string, string> PropertiesCollection { get; }
    public BuildAction GetBuildAction(TargetFrameworkId targetFrameworkId) => BuildAction;

    /// <summary>One build action in each of the project's frameworks (the file has one item).</summary>
    public IEnumerable<(TargetFrameworkId First, BuildAction Second)> GetBuildActions()
    {
      foreach (var framework in myFrameworks)
        yield return (framework, BuildAction);
    }

    /// <summary>The custom tool of the item (its "Generator" metadata); empty where it names none.</summary>
    public string CustomTool => PropertiesCollection.GetReadOnlyValueSafe("Generator") ?? string.Empty;

    /// <summary>The file that the custom tool last wrote (its "LastGenOutput" metadata), null where it names none.</summary>
    public string CustomToolOutput => PropertiesCollection.GetReadOnlyValueSafe("LastGenOutput");

    /// <summary>The namespace that the custom tool writes in (its "CustomToolNamespace" metadata), null where it names none.</summary>
    public string CustomToolNamespace => PropertiesCollection.GetReadOnlyValueSafe("CustomToolNamespace");
  }
}
