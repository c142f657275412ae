// Stand-in for the vendor platform's MsBuildProjectItem: an MSBuild item of a project file, with its
// metadata by name.
using System;
using System.Linq;
using JetBrains.Platform.MsBuildHost.Models;

namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public sealed class MsBuildProjectItem
  {
    private readonly RdProjectItem myItem;

    public MsBuildProjectItem(RdProjectItem item) { myItem = item; }

    public string ItemType => myItem.ItemType;
    public string EvaluatedInclude => myItem.EvaluatedInclude;

    public string GetMetadataValueOrNull(string name) =>
      myItem.Metadata.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase))?.UnevaluatedValue;

    public override string ToString() => myItem.ToString();
  }
}
