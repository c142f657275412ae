// Stand-in for the vendor platform's identity of an MSBuild item in its project file.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed record RdProjectItemIdentity(string ItemType, string Include);
}
