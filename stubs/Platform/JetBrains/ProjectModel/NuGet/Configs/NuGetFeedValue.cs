// Stand-in for the vendor platform's NuGetFeedValue: the name, URL and state of a package source.
namespace JetBrains.ProjectModel.NuGet.Configs
{
  public sealed record NuGetFeedValue(string Name, string Url, bool IsEnabled);
}
