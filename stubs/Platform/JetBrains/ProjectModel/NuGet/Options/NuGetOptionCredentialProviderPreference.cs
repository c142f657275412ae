// Stand-in for the vendor platform's NuGetOptionCredentialProviderPreference: which credential
// providers give the credentials of package sources: the IDE's, NuGet's plug-ins, both, or none.
namespace JetBrains.ProjectModel.NuGet.Options
{
  public enum NuGetOptionCredentialProviderPreference
  {
    OnlyRider,
    OnlyNuGetPlugins,
    PreferNuGetPluginsThenRider,
    None
  }
}
