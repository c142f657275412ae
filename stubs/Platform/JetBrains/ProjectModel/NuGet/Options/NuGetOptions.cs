// Stand-in for the vendor platform's NuGetOptions: the IDE's NuGet settings that the files read.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel.NuGet.Options
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "NuGet")]
  public class NuGetOptions
  {
    [SettingsEntry(NuGetOptionCredentialProviderPreference.PreferNuGetPluginsThenRider, "Which credential providers give the credentials of package sources")]
    public NuGetOptionCredentialProviderPreference CredentialProviderPreference;
  }
}
