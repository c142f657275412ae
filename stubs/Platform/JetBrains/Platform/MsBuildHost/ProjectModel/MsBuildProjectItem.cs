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

    /// <summary>The item's metadata of that name; null when the item does not set it.</summary>
    public Metadata GetMetadata(string name) => GetMetadataValueOrNull(name) is { } value ? new Metadata(name, value) : null;

    /// <summary>The metadata's value; empty when the item does not set it, as MSBuild reads it.</summary>
    public string GetMetadataValue(string name) => GetMetadataValueOrNull(name) ?? string.Empty;

    public bool GetMetadataBoolValue(string name) => string.Equals(GetMetadataValueOrNull(name)?.Trim(), "true", StringComparison.OrdinalIgnoreCase);

    public sealed record Metadata(string Name, string EvaluatedValue);

    public override string ToString() => myItem.ToString();
  }
}
