// Stand-in for the vendor platform's NuGetFeedUpdateRequest: a change of a package source of the
// NuGet.Config that the origin names.
namespace JetBrains.ProjectModel.NuGet.Configs
{
  public sealed record NuGetFeedUpdateRequest(string Origin, NuGetFeedValue OldValue, NuGetFeedValue NewValue);
}
