// Stand-in for the vendor platform's identity of an MSBuild item in its project file: its type and
// include, and, where items of one include differ by it, a metadata value.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed record RdProjectItemIdentity(string ItemType, string Include, string MetadataName = null, string MetadataValue = null);
}
