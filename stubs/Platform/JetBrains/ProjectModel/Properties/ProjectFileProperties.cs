// Stand-in for the vendor platform's ProjectFileProperties: the build action and the metadata of a
// file of a project, with the custom tool that its item names.
using System.Collections.Generic;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties
{
  public sealed class ProjectFileProperties : IProjectFileProperties
  {
    public ProjectFileProperties(BuildAction buildAction, IReadOnlyDictionary<string, string> metadata)
    {
      BuildAction = buildAction;
      PropertiesCollection = metadata;
    }

    public BuildAction BuildAction { get; }
    public IReadOnlyDictionary<string, string> PropertiesCollection { get; }
    public BuildAction GetBuildAction(TargetFrameworkId targetFrameworkId) => BuildAction;

    /// <summary>The custom tool of the item (its "Generator" metadata); empty where it names none.</summary>
    public string CustomTool => PropertiesCollection.GetReadOnlyValueSafe("Generator") ?? string.Empty;
  }
}
