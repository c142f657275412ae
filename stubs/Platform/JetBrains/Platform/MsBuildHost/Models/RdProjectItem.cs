// Stand-in for the vendor platform's RdProjectItem: an MSBuild item of a project file, its type,
// include and metadata.
using System.Collections.Generic;

namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdProjectItem
  {
    public RdProjectItem(string itemType, string evaluatedInclude, List<RdItemMetadata> metadata)
    {
      ItemType = itemType;
      EvaluatedInclude = evaluatedInclude;
      Metadata = metadata;
    }

    public string ItemType { get; }
    public string EvaluatedInclude { get; }
    public List<RdItemMetadata> Metadata { get; }

    /// <summary>What names the item among the items of its project file: its type and include.</summary>
    public RdProjectItemIdentity Identity() => new RdProjectItemIdentity(ItemType, EvaluatedInclude);

    /// <summary>The item's metadata of the name, or null.</summary>
    public JetBrains.Platform.MsBuildHost.ProjectModel.MsBuildProjectItem.Metadata GetMetadata(string name) =>
      new JetBrains.Platform.MsBuildHost.ProjectModel.MsBuildProjectItem(this).GetMetadata(name);

    public override string ToString() => $"{ItemType} {EvaluatedInclude}";
  }
}
